using OxyPlot;
using OxyPlot.Axes;
using System;

namespace ThopEasyPlus.GraphView
{
    public class DateTimeAxisZoomRange
    {
        /// <summary>
        /// OxyPlot's DateTimeAxis counts days from 1899-12-31, so an axis value of 1.0 is
        /// 1900-01-01.
        /// </summary>
        private readonly DateTime startingPoint = new DateTime(1899, 12, 31);
        private readonly double upperRangeInDays;
        private readonly double lowerRangeInDays;

        public DateTimeAxisZoomRange(DateTimeAxis axis, TimeSpan zoomInLimit, TimeSpan zoomOutLimit)
        {
            Axis = axis;
            SmallestZoomRangeInDays = zoomInLimit;
            LargestZoomRangeInDays = zoomOutLimit;
            // These bounds are precomputed once, so range checks never need to build a DateTime
            // that might throw.
            upperRangeInDays = (DateTime.MaxValue - startingPoint).TotalDays;
            // The lower bound is negative, at about -693,594 days before the origin.
            lowerRangeInDays = (DateTime.MinValue - startingPoint).TotalDays;
        }

        public DateTimeAxis Axis { get; set;}
        public TimeSpan SmallestZoomRangeInDays { get; set; }
        public TimeSpan LargestZoomRangeInDays { get; set; }

        /// <summary>
        /// Returns TimeSpan.Zero when either end of the axis falls outside the range DateTime can
        /// represent.
        /// </summary>
        public TimeSpan GetCurrentIntervalLength()
        {
            // This function requires both ends of the DateTime axis to be within a valid DateTimeRange.
            if (IsDateTimeRangeMet(Axis.ActualMinimum) && IsDateTimeRangeMet(Axis.ActualMaximum))
            {
                DateTime minAxis = startingPoint.AddDays(Axis.ActualMinimum);
                DateTime maxAxis = startingPoint.AddDays(Axis.ActualMaximum);

                return maxAxis - minAxis;
            }

            return TimeSpan.Zero;
        }

        // Expressing the upper and lower limits directly as doubles and only comparing these prior to manipulating the range yields the required result
        // without the ArgumentOutOfRange errors that arise from incompatible DateTime comparisons.
        private bool IsDateTimeRangeMet(double days)
        {
            return (lowerRangeInDays <= days) && (days <= upperRangeInDays);
        }
    }
}
