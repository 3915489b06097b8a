/*
 * BlinkEx on an OxyPlot line annotation turns it transparent at once. If a second blink starts
 * before the first ends, the line still finishes in its own colour, not in a colour caught
 * mid-flash.
 */
using System.Threading.Tasks;
using OxyPlot;
using OxyPlot.Annotations;
using ThopEasyPlus.GraphView;
using Xunit;

namespace ThopEasyPlus.Tests.GraphView
{
    public class LineAnnotationExtensionsTests
    {
        [Fact]
        public async Task BlinkEx_FlashesAndEndsInTheLinesOwnColorWhenCalledAgainMidFlash()
        {
            var trackingLine = new LineAnnotation { Color = OxyColors.Red };
            new PlotModel().Annotations.Add(trackingLine);

            Task firstBlink = trackingLine.BlinkEx();
            Assert.Equal(OxyColors.Transparent, trackingLine.Color);

            // This blink starts while the line is still transparent from the first; the final
            // assert shows red is still the colour that gets restored.
            Task secondBlink = trackingLine.BlinkEx();
            await Task.WhenAll(firstBlink, secondBlink);

            Assert.Equal(OxyColors.Red, trackingLine.Color);
        }
    }
}
