/*
 * GetCurrentIntervalLength reports the span that an OxyPlot DateTimeAxis currently shows. When the
 * axis end lies beyond what DateTime can represent, it returns zero instead of failing.
 */
using System;
using OxyPlot.Axes;
using ThopEasyPlus.GraphView;
using Xunit;

namespace ThopEasyPlus.Tests.GraphView
{
    public class DateTimeAxisZoomRangeTests
    {
        [Fact]
        public void GetCurrentIntervalLength_IsTheShownSpanAndZeroBeyondTheDateRange()
        {
            var axis = new DateTimeAxis();
            var zoomRange = new DateTimeAxisZoomRange(axis, TimeSpan.FromDays(1), TimeSpan.FromDays(100));

            axis.Zoom(DateTimeAxis.ToDouble(new DateTime(2020, 1, 1)), DateTimeAxis.ToDouble(new DateTime(2020, 1, 11, 12, 0, 0)));
            // The zoom runs from one midnight to noon ten days later, so the span shown is 10.5
            // days.
            Assert.Equal(TimeSpan.FromDays(10.5), zoomRange.GetCurrentIntervalLength());

            // A wide zoom-out can push the axis end past the last day DateTime can hold.
            axis.Zoom(0, DateTimeAxis.ToDouble(DateTime.MaxValue) + 10);
            // The axis end is 10 days past DateTime.MaxValue, which cannot become a DateTime, so
            // the length falls back to zero.
            Assert.Equal(TimeSpan.Zero, zoomRange.GetCurrentIntervalLength());
        }
    }
}
