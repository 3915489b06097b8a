// Stand-in for OxyPlot.Wpf's Plot control, which no registry here serves. It stands in for a
// renderer: it holds a PlotModel (OxyPlot.Core) and lays it out, so axis transforms and hit tests
// work, passes WPF mouse input to the model with itself as sender, and draws only the zoom
// rectangle. The series are not drawn.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace OxyPlot.Wpf
{
    public class Plot : Control, IPlotView
    {
        public static readonly DependencyProperty ModelProperty = DependencyProperty.Register(
            "Model", typeof(PlotModel), typeof(Plot), new PropertyMetadata(null, OnModelChanged));

        private static readonly Brush ZoomRectangleBrush = new SolidColorBrush(Color.FromArgb(0x40, 0xFF, 0xFF, 0x00));

        private OxyRect? zoomRectangle;

        public PlotModel Model
        {
            get { return (PlotModel)this.GetValue(ModelProperty); }
            set { this.SetValue(ModelProperty, value); }
        }

        PlotModel IPlotView.ActualModel
        {
            get { return this.Model; }
        }

        Model IView.ActualModel
        {
            get { return this.Model; }
        }

        IController IView.ActualController
        {
            // This stub gives null. OxyPlot's Plot gives its Controller or a default
            // PlotController, which turns mouse input into zoom, pan and tracker actions.
            get { return null; }
        }

        OxyRect IView.ClientArea
        {
            get { return new OxyRect(0, 0, this.ActualWidth, this.ActualHeight); }
        }

        public void InvalidatePlot(bool updateData)
        {
            var model = this.Model;
            if (model != null)
            {
                ((IPlotModel)model).Update(updateData);
            }

            // The model may be changed from another thread; the control is redrawn on its own.
            this.Dispatcher.InvokeAsync(this.InvalidateVisual);
        }

        public void ShowZoomRectangle(OxyRect rectangle)
        {
            this.zoomRectangle = rectangle;
            this.InvalidateVisual();
        }

        public void HideZoomRectangle()
        {
            this.zoomRectangle = null;
            this.InvalidateVisual();
        }

        // Trackers, the clipboard and cursor changes come from OxyPlot's controllers, which this
        // stand-in does not have.
        void IPlotView.HideTracker()
        {
        }

        void IPlotView.ShowTracker(TrackerHitResult trackerHitResult)
        {
        }

        void IPlotView.SetClipboardText(string text)
        {
        }

        void IView.SetCursorType(CursorType cursorType)
        {
        }

        /// <summary>
        /// This stub only measures text for the layout. OxyPlot's Plot draws the axes, series,
        /// titles and legend onto its canvas.
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            // Transparent, so the whole area takes the mouse.
            drawingContext.DrawRectangle(Brushes.Transparent, null, new Rect(this.RenderSize));

            var model = this.Model;
            if (model != null && this.ActualWidth > 0 && this.ActualHeight > 0)
            {
                ((IPlotModel)model).Render(new LayoutRenderContext(), this.ActualWidth, this.ActualHeight);
            }

            if (this.zoomRectangle.HasValue)
            {
                var r = this.zoomRectangle.Value;
                drawingContext.DrawRectangle(ZoomRectangleBrush, null, new Rect(r.Left, r.Top, r.Width, r.Height));
            }
        }

        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);
            if (this.Model == null)
            {
                return;
            }

            this.Focus();
            this.CaptureMouse();
            // ClickCount and ModifierKeys stay unset in this stub. OxyPlot's Plot fills both from
            // the WPF event.
            var args = new OxyMouseDownEventArgs
            {
                ChangedButton = (OxyMouseButton)((int)e.ChangedButton + 1),
                Position = this.GetScreenPoint(e),
            };
            this.Model.HandleMouseDown(this, args);
            e.Handled |= args.Handled;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (this.Model != null)
            {
                var args = new OxyMouseEventArgs { Position = this.GetScreenPoint(e) };
                this.Model.HandleMouseMove(this, args);
                e.Handled |= args.Handled;
            }
        }

        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            base.OnMouseUp(e);
            this.ReleaseMouseCapture();
            if (this.Model != null)
            {
                // ModifierKeys stay unset in this stub too. OxyPlot's Plot passes them to the
                // model with the position.
                var args = new OxyMouseEventArgs { Position = this.GetScreenPoint(e) };
                this.Model.HandleMouseUp(this, args);
                e.Handled |= args.Handled;
            }
        }

        private static void OnModelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var plot = (Plot)d;
            var oldModel = e.OldValue as PlotModel;
            if (oldModel != null && ReferenceEquals(oldModel.PlotView, plot))
            {
                ((IPlotModel)oldModel).AttachPlotView(null);
            }

            var newModel = e.NewValue as PlotModel;
            if (newModel != null)
            {
                // A plot created anew (a layout reset) takes the model over from the one it replaces.
                ((IPlotModel)newModel).AttachPlotView(null);
                ((IPlotModel)newModel).AttachPlotView(plot);
            }

            plot.InvalidatePlot(true);
        }

        private ScreenPoint GetScreenPoint(MouseEventArgs e)
        {
            var position = e.GetPosition(this);
            return new ScreenPoint(position.X, position.Y);
        }

        /// <summary>
        /// Draws nothing; it measures text, so that the model can place its axes and titles.
        /// </summary>
        private sealed class LayoutRenderContext : RenderContextBase
        {
            public override void DrawLine(System.Collections.Generic.IList<ScreenPoint> points, OxyColor stroke, double thickness, double[] dashArray, LineJoin lineJoin, bool aliased)
            {
            }

            public override void DrawPolygon(System.Collections.Generic.IList<ScreenPoint> points, OxyColor fill, OxyColor stroke, double thickness, double[] dashArray, LineJoin lineJoin, bool aliased)
            {
            }

            public override void DrawText(ScreenPoint p, string text, OxyColor fill, string fontFamily, double fontSize, double fontWeight, double rotate, HorizontalAlignment halign, VerticalAlignment valign, OxySize? maxSize)
            {
            }

            public override OxySize MeasureText(string text, string fontFamily, double fontSize, double fontWeight)
            {
                var formattedText = new FormattedText(text ?? string.Empty, CultureInfo.CurrentCulture, FlowDirection.LeftToRight,
                    new Typeface(fontFamily ?? "Segoe UI"), fontSize, Brushes.Black);
                return new OxySize(formattedText.Width, formattedText.Height);
            }
        }
    }
}
