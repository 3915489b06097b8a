/*
 * Lets the mouse wheel zoom a plot while Ctrl is held. The key events track the Ctrl state, and
 * each wheel step over a Plot zooms the date-time X axis around the point under the cursor and
 * scales every slider's thumb value for the Y side. Wheel up (positive delta) widens the view, and
 * wheel down narrows it. After an X zoom the span is checked against the largest and smallest
 * allowed ranges, and a violating span, including one collapsed to zero, is rezoomed to exactly
 * that limit around the same point. The mouse-down, move and up handlers do nothing.
 */
namespace ThopEasyPlus.GraphView
{
    using System;
    using System.Windows.Input;

    using OxyPlot;
    using OxyPlot.Axes;
    using OxyPlot.Wpf;

    public class ZoomWheelWidget : IWidget
    {
        /// <summary>
        /// Holds the X axis together with its allowed span limits; every zoom call goes through its
        /// Axis.
        /// </summary>
        private readonly DateTimeAxisZoomRange dateTimeAxisZoomRange;

        /// <summary>
        /// May be empty, since the constructor takes params; then wheel steps change only the X
        /// axis.
        /// </summary>
        private readonly SliderSettings[] sliderSettings;

        /// <summary>
        /// Set and cleared only by OnKeyDown and OnKeyUp, so the widget needs both key events to
        /// zoom.
        /// </summary>
        private bool isCtrlPressed;

        public ZoomWheelWidget(DateTimeAxisZoomRange dateTimeAxisZoomRange, params SliderSettings[] sliderSettings)
        {
            this.dateTimeAxisZoomRange = dateTimeAxisZoomRange;
            this.sliderSettings = sliderSettings;
            this.isCtrlPressed = false;
        }

        public void OnKeyDown(KeyEventArgs eventArgs)
        {
            if (eventArgs.Key == Key.LeftCtrl || eventArgs.Key == Key.RightCtrl)
            {
                isCtrlPressed = true;
            }
        }

        public void OnKeyUp(KeyEventArgs eventArgs)
        {
            if (eventArgs.Key == Key.LeftCtrl || eventArgs.Key == Key.RightCtrl)
            {
                isCtrlPressed = false;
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

        public void OnMouseWheel(object sender, MouseWheelEventArgs eventArgs)
        {
            if (isCtrlPressed)
            {
                // Events from anything other than an OxyPlot WPF Plot are ignored, even with Ctrl
                // held.
                var plot = eventArgs.Source as Plot;
                if (plot != null)
                {
                    double mouse_x = eventArgs.GetPosition(plot).X;

                    if (eventArgs.Delta > 0)
                    {
                        this.ZoomOutXAxis(mouse_x);
                        this.ZoomOutYAxis();
                    }
                    else
                    {
                        this.ZoomInXAxis(mouse_x);
                        this.ZoomInYAxis();
                    }

                    // false redraws without refreshing the series data, since only axis ranges and
                    // sliders changed.
                    plot.InvalidatePlot(false);
                }
}
        }

        private void ZoomOutXAxis(double mouseXPosition)
        {
            // InverseTransform maps the pixel to an axis value, in days for a date-time axis, so
            // the point under the cursor stays fixed while zooming.
            var axis_x_value = dateTimeAxisZoomRange.Axis.InverseTransform(mouseXPosition);

            const double ZOOM_OUT_FACTOR = Constants.ZoomFactorX;
            this.dateTimeAxisZoomRange.Axis.ZoomAt(ZOOM_OUT_FACTOR, axis_x_value);

            if (this.IsZoomOutRangeViolated())
            {
                this.RezoomToMaximumRange(axis_x_value);
            }
        }

        private void ZoomInXAxis(double mouseXPosition)
        {
            var axis_x_value = this.dateTimeAxisZoomRange.Axis.InverseTransform(mouseXPosition);

            const double ZOOM_IN_FACTOR = 1.25;
            // ZoomAt divides the span by the factor around the point: a 10-day span becomes 8
            // days, and a point 5 days from the left edge ends up 4 days from it.
            this.dateTimeAxisZoomRange.Axis.ZoomAt(ZOOM_IN_FACTOR, axis_x_value);

            if (this.IsZoomInRangeViolated())
            {
                this.RezoomToMinimumRange(axis_x_value);
            }
        }

        private void ZoomOutYAxis()
        {
            double newYValue;
            foreach (var sliderSetting in this.sliderSettings)
            {
                // Each step multiplies the thumb value by the same factor, capped at MaxValue: 30
                // becomes 50, and 60 with MaxValue 80 becomes 80.
                newYValue = sliderSetting.ThumbValue * 1.6666666666666667;

                if (newYValue > sliderSetting.MaxValue)
                {
                    newYValue = sliderSetting.MaxValue;
                }
                sliderSetting.ThumbValue = newYValue;
            }
        }

        private void ZoomInYAxis()
        {
            double newYValue;
            foreach (var sliderSetting in sliderSettings)
            {
                // Scaled by Constants.ZoomFactorY and kept no lower than MinRangeLimit; there is
                // no upper cap here.
                newYValue = sliderSetting.ThumbValue * Constants.ZoomFactorY;
                if (newYValue < sliderSetting.MinRangeLimit)
                {
                    newYValue = sliderSetting.MinRangeLimit;
                }
                sliderSetting.ThumbValue = newYValue;
            }
        }

        private bool IsZoomOutRangeViolated()
        {
            var currentTimeSpan = this.dateTimeAxisZoomRange.GetCurrentIntervalLength();
            // A zero span counts as a violation in both checks, so the rezoom methods handle it
            // before any division by it.
            return ((currentTimeSpan > this.dateTimeAxisZoomRange.LargestZoomRangeInDays) || (currentTimeSpan == TimeSpan.Zero));
        }

        private bool IsZoomInRangeViolated()
        {
            var currentTimeSpan = this.dateTimeAxisZoomRange.GetCurrentIntervalLength();
            return ((currentTimeSpan < this.dateTimeAxisZoomRange.SmallestZoomRangeInDays) || (currentTimeSpan == TimeSpan.Zero));
        }

        private void RezoomToMaximumRange(double axisXValue)
        {
            var oldTimeSpan = this.dateTimeAxisZoomRange.GetCurrentIntervalLength();
            var newTimeSpan = this.dateTimeAxisZoomRange.LargestZoomRangeInDays;

            // ZoomAt(1/factor) scales the span by old/new, leaving exactly the limit. For example,
            // a 40-day span with a 30-day limit gives factor 0.75, and ZoomAt(1.333) leaves 30
            // days. A zero span cannot be scaled, so the limit is laid around the point instead.
            if (oldTimeSpan == TimeSpan.Zero)
            {
                // A point at day 100 with a 30-day limit gives the range 85 to 115.
                this.dateTimeAxisZoomRange.Axis.Zoom(axisXValue - newTimeSpan.TotalDays / 2, axisXValue + newTimeSpan.TotalDays / 2);
                return;
            }
            // Ratio in seconds of the limit to the current span; the current span is non-zero here
            // because the zero case returned above.
            var factor = newTimeSpan.TotalSeconds / oldTimeSpan.TotalSeconds;

            this.dateTimeAxisZoomRange.Axis.ZoomAt(1 / factor, axisXValue);
        }

        /// <summary>
        /// Same as above, but toward SmallestZoomRangeInDays. For example, a 0.5-day span with a
        /// 1-day limit gives factor 2, and ZoomAt(0.5) leaves 1 day.
        /// </summary>
        private void RezoomToMinimumRange(double axisXValue)
        {
            var oldTimeSpan = this.dateTimeAxisZoomRange.GetCurrentIntervalLength();
            var newTimeSpan = this.dateTimeAxisZoomRange.SmallestZoomRangeInDays;
            if (oldTimeSpan == TimeSpan.Zero)
            {
                this.dateTimeAxisZoomRange.Axis.Zoom(axisXValue - newTimeSpan.TotalDays / 2, axisXValue + newTimeSpan.TotalDays / 2);
                return;
            }

            var factor = newTimeSpan.TotalSeconds / oldTimeSpan.TotalSeconds;

            this.dateTimeAxisZoomRange.Axis.ZoomAt(1 / factor, axisXValue);
        }
    }
}
