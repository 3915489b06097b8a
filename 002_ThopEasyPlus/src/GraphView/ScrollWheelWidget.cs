/*
 * Lets a mouse wheel turned while shift is held scroll the given DateTimeAxis horizontally. The
 * key handlers keep isShiftPressed current, OnMouseWheel acts only while it is set, and the mouse
 * button and move handlers do nothing.
 */
using OxyPlot;
using OxyPlot.Axes;

namespace ThopEasyPlus.GraphView
{
    public class ScrollWheelWidget : IWidget
    {
        /// <summary>
        /// The axis passed in at construction; every wheel pan acts on this one instance.
        /// </summary>
        readonly DateTimeAxis dateTimeAxis;
        private bool isShiftPressed;

        public ScrollWheelWidget(DateTimeAxis dateTimeAxis)
        {
            this.dateTimeAxis = dateTimeAxis;
            isShiftPressed = false;
        }

        /// <summary>
        /// Either shift key sets the flag, and only a shift key release in OnKeyUp clears it again.
        /// </summary>
        public void OnKeyDown(System.Windows.Input.KeyEventArgs eventArgs)
        {
            if (eventArgs.Key == System.Windows.Input.Key.LeftShift
                || eventArgs.Key == System.Windows.Input.Key.RightShift)
            {
                isShiftPressed = true;
            }
        }

        public void OnKeyUp(System.Windows.Input.KeyEventArgs eventArgs)
        {
            if (eventArgs.Key == System.Windows.Input.Key.LeftShift
                || eventArgs.Key == System.Windows.Input.Key.RightShift)
            {
                isShiftPressed = false;
            }
        }

        public void OnMouseDown(object sender, OxyMouseDownEventArgs eventArgs)
        {
        }

        public void OnMouseMove(object sender, OxyMouseEventArgs eventArgs)
        {
        }

        public void OnMouseUp(object sender, OxyMouseEventArgs eventArgs)
        {
        }

        public void OnMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs eventArgs)
        {
            // handles mouse events only in relation with a shift key
            if (!isShiftPressed) return;
            
            var plot = eventArgs.Source as OxyPlot.Wpf.Plot;
            if (plot != null)
            {
                // ensure that only x-axis panning is possible
                dateTimeAxis.IsPanEnabled = true;
                // IsPanEnabled is true only for this call and ends false whatever it was before;
                // the wheel Delta is passed unchanged as the pan amount.
                dateTimeAxis.Pan(eventArgs.Delta);
                dateTimeAxis.IsPanEnabled = false;

                // Passing true makes OxyPlot update its data as well as redraw, so the panned
                // range becomes visible.
                plot.InvalidatePlot(true);
            }
        }
    }
}
