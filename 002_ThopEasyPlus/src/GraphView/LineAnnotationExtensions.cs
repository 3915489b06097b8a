using System.Collections.Generic;
using System.Threading.Tasks;
using OxyPlot;
using OxyPlot.Annotations;

namespace ThopEasyPlus.GraphView
{
    /// <summary>
    /// Makes the tracking line flash briefly, so the eye finds it after it moved or was grabbed.
    /// </summary>
    public static class LineAnnotationExtensions
    {
        private const int BlinkCount = 3;
        private const int BlinkIntervalInMilliseconds = 100;

        /// <summary>
        /// The lines flashing now; a call during a flash is ignored, so the line's own color is
        /// never taken for the flash color.
        /// </summary>
        private static readonly HashSet<LineAnnotation> BlinkingLines = new HashSet<LineAnnotation>();

        /// <summary>
        /// Hides and shows the line a few times and leaves it in its own color. The steps resume on
        /// the caller's synchronization context, so called on the UI thread, the plot is redrawn
        /// there.
        /// </summary>
        public static async Task BlinkEx(this LineAnnotation lineAnnotation)
        {
            lock (BlinkingLines)
            {
                if (!BlinkingLines.Add(lineAnnotation))
                {
                    return;
                }
            }

            OxyColor color = lineAnnotation.Color;
            try
            {
                for (int i = 0; i < BlinkCount; i++)
                {
                    SetColor(lineAnnotation, OxyColors.Transparent);
                    await Task.Delay(BlinkIntervalInMilliseconds);
                    SetColor(lineAnnotation, color);
                    await Task.Delay(BlinkIntervalInMilliseconds);
                }
            }
            finally
            {
                lock (BlinkingLines)
                {
                    BlinkingLines.Remove(lineAnnotation);
                }
            }
        }

        private static void SetColor(LineAnnotation lineAnnotation, OxyColor color)
        {
            lineAnnotation.Color = color;
            if (lineAnnotation.PlotModel != null)
            {
                lineAnnotation.PlotModel.InvalidatePlot(false);
            }
        }
    }
}
