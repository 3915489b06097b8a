/*
 * Provides a Selector whose columns of values, taken from a TumblerContainer set as DataContext,
 * are turned with the mouse wheel or by dragging. Hit-testing finds the column border under the
 * mouse and takes its "ItemsGrid" Grid, whose Tag holds the ITumblerColumn. The wheel moves that
 * column's SelectedIndex by one item. A drag moves the grid's Canvas.Top directly, and on release
 * it snaps the index to the nearest whole item and sets SelectedItem from the container's combined
 * value. The drag fields are shared by StartDrag, OnMouseMove and OnMouseUp, and loading or
 * resizing makes every column re-raise its change notifications.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace ObleRen.Controls
{
    [TemplatePart(Name="PART_ItemsControl", Type=typeof(ItemsControl))]
    public class Tumbler : Selector 
    {
        /// <summary>
        /// Grid being dragged; set by StartDrag only when a column is under the mouse, and cleared
        /// again by OnMouseUp, so it is non-null only during a drag.
        /// </summary>
        private Grid dragTumbler;
        /// <summary>
        /// Mouse position relative to this control when the drag began; both moving and releasing
        /// measure the vertical distance from it.
        /// </summary>
        private Point dragPoint;
        /// <summary>
        /// Canvas.Top of the grid at drag start; each move places the grid at this value plus the
        /// vertical mouse distance.
        /// </summary>
        private double originalDragOffset;

        static Tumbler()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Tumbler),
                new FrameworkPropertyMetadata(typeof(Tumbler)));
        }

        public Tumbler()
        {
            Loaded += OnLoaded;
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            if (Template != null)
            {
                ItemsControl itemsControl = (ItemsControl)Template.FindName(
                    "PART_ItemsControl", this);
                if (itemsControl != null)
                {
                    // Every resize of the items control refreshes all columns through
                    // OnItemsControlSizeChanged.
                    itemsControl.SizeChanged += OnItemsControlSizeChanged;
                }
            }
        }

        protected override void OnMouseWheel(MouseWheelEventArgs e)
        {
            base.OnMouseWheel(e);

            Grid selectedTumbler = GetSelectedTumbler();
            if (selectedTumbler != null)
            {
                TumblerMouseWheel(selectedTumbler, e);
            }
        }

        protected override void OnMouseDown(MouseButtonEventArgs mouseButtonEventArgs)
        {
            base.OnMouseDown(mouseButtonEventArgs);

            // The first press captures the mouse, so later moves and the release reach this
            // control even outside it; while captured, a press inside restarts the drag and a
            // press outside gives the capture up.
            if (!IsMouseCaptured)
            {
                CaptureMouse();
                StartDrag();
            }
            else if (this.ContainsMouse())
            {
                StartDrag();
            }
            else
            {
                ReleaseMouseCapture();
            }
        }

        protected override void OnMouseMove(MouseEventArgs mouseEventArgs)
        {
            base.OnMouseMove(mouseEventArgs);

            if (Mouse.LeftButton == MouseButtonState.Pressed && dragTumbler != null)
            {
                Point nowPoint = Mouse.GetPosition(this);
                double deltaV = nowPoint.Y - dragPoint.Y;

                // The running offset animation must be removed first, because an animated
                // Canvas.Top overrides the local value set next and the grid would not follow the
                // mouse.
                dragTumbler.BeginAnimation(Canvas.TopProperty, null);
                Canvas.SetTop(dragTumbler, originalDragOffset + deltaV);
            }
        }

        protected override void OnMouseUp(MouseButtonEventArgs mouseButtonEventArgs)
        {
            base.OnMouseUp(mouseButtonEventArgs);

            if (dragTumbler != null)
            {
                Point dragEnd = Mouse.GetPosition(this);
                // Reversed sign: dragging up gives a positive delta and a higher index; with rows
                // 30 high, a drag up of 50 gives 1.67 items, rounded to +2.
                double dragDelta = dragPoint.Y - dragEnd.Y;

                ITumblerColumn column = dragTumbler.Tag as ITumblerColumn;
                ContentPresenter tumblerItemPresenter =
                    dragTumbler.FindChild<ContentPresenter>(string.Empty, 0);

                if (column != null && tumblerItemPresenter != null)
                {
                    double tumblerHeight = tumblerItemPresenter.ActualHeight;
                    double draggedItems = dragDelta / tumblerHeight;
                    int indexOffset = (int)Math.Round(draggedItems);

                    int result = column.SelectedIndex + indexOffset;
                    // Clamped to the column's range, so an overshooting drag stops at the first or
                    // last item; with an empty list the result is -1.
                    column.SelectedIndex = Math.Min(Math.Max(0, result),
                        column.Values.Count - 1);

                    var container = DataContext as TumblerContainer;
                    if (container != null)
                    {
                        SelectedItem = container.GetSelectedValue();
                    }
                }

                // Clearing the grid ends the drag, so later moves no longer shift it.
                dragTumbler = null;
            }

            if (IsMouseCaptured)
            {
                ReleaseMouseCapture();
            }
        }


        private void OnItemsControlSizeChanged(object sender, SizeChangedEventArgs e)
        {
            TumblerContainer columns = this.DataContext as TumblerContainer;
            
            if (columns != null)
            {
                foreach (var column in columns.TumblerColumns)
                {
                    column.TriggerUpdate();
                }
            }
        }

        /// <summary>
        /// Once loaded, each column re-raises its SelectedIndex and SelectedValue notifications.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            TumblerContainer container = this.DataContext as TumblerContainer;

            if (container != null)
            {
                foreach (var column in container.TumblerColumns)
                {
                    column.TriggerUpdate();
                }
            }
        }

        private void TumblerMouseWheel(
            Grid selectedTumbler, 
            MouseWheelEventArgs mouseWheelEventArgs)
        {
            if (selectedTumbler != null)
            {
                ITumblerColumn column = selectedTumbler.Tag as ITumblerColumn;

                if (column != null)
                {
                    // A negative wheel delta steps to the next item and a positive one to the
                    // previous; an index outside the list is ignored, so the wheel stops at the
                    // ends.
                    int newIndex = column.SelectedIndex 
                        + (mouseWheelEventArgs.Delta < 0 ? 1 : -1);

                    if (newIndex >= 0 && newIndex < column.Values.Count)
                    {
                        column.SelectedIndex = newIndex;
                    }
                }
            }
        }
        
        private void StartDrag()
        {
            dragTumbler = GetSelectedTumbler();
            if (dragTumbler != null)
            {
                dragPoint = Mouse.GetPosition(this);
                originalDragOffset = Canvas.GetTop(dragTumbler);
            }
        }

        private Grid GetSelectedTumbler()
        {
            Grid selectedTumbler = null;

            TumblerContainer container = this.DataContext as TumblerContainer;
            if (container != null)
            {
                // Tries the first Count borders matching "TumblerBorder" by name or automation id,
                // in tree order; the first one under the mouse gives its first "ItemsGrid",
                // otherwise null.
                for (int i = 0; i < container.TumblerColumns.Count; ++i)
                {
                    var tumblerBorder =
                        this.FindChild<Border>("TumblerBorder", i);
                    if (tumblerBorder != null && tumblerBorder.ContainsMouse())
                    {
                        selectedTumbler = tumblerBorder.FindChild<Grid>("ItemsGrid", 0);
                        break;
                    }
                }
            }

            return selectedTumbler;
        }
    }
}
