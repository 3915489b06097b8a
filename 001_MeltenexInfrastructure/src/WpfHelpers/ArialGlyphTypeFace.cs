/*
 * Lets a GlyphTypeface be set up from a path string: setting FontPath keeps the text as given and
 * sets FontUri from it with environment variables expanded.
 */
namespace Meltenex.Infrastructure.WpfHelpers
{
    using System;
    using System.Windows.Markup;
    using System.Windows.Media;

    public class ArialGlyphTypeFace : GlyphTypeface
    {
        private string fontPath;

        public string FontPath
        {
            get { return this.fontPath; }
            set
            {
                this.fontPath = value;
                this.FontUri = new Uri(Environment.ExpandEnvironmentVariables(this.fontPath));
            }
        }
    }
}
