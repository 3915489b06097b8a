/*
 * One tumbler entry: display text, foreground brush and an integer EventHashCode.
 */
using System.Windows.Media;

namespace ObleRen.Controls
{
    public class TumblerItem
    {
        public string DisplayValue { get; set; }

        public SolidColorBrush ForegroundColor { get; set; }

        public int EventHashCode { get; set; }
    }
}
