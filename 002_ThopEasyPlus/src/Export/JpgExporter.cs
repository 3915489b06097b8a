/*
 * Saves a WPF element as a JPEG file rendered at a chosen resolution. The element is drawn at the
 * DPI taken from ImageQuality, passed through the clipboard to become a System.Drawing.Image, and
 * then saved with the JPEG encoder.
 */
using System;
using System.Diagnostics.Contracts;
using System.Drawing.Imaging;
using Windows = System.Windows;

using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using Clipboard = System.Windows.Forms.Clipboard;

namespace ThopEasyPlus.Export
{
    /// <summary>
    /// JpgExporter
    /// </summary>
    public class JpgExporter
    {
        #region Constants
        private const double OriginalDpi = 96.0;
        #endregion

        #region Member fields
        private readonly double qualityDpi;
        private readonly double zoomInFactor;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="JpgExporter"/> class.
        /// </summary>
        /// <param name="imageQuality">The image quality.</param>
        public JpgExporter(ImageQuality imageQuality)
        {
            Contract.Ensures((int)imageQuality >= JpgExporter.OriginalDpi);

            this.qualityDpi = (int)imageQuality;
            // Example: an ImageQuality whose value is 192 gives a factor of 2, so a 400 by 300
            // element renders to 800 by 600 pixels.
            this.zoomInFactor = this.qualityDpi / OriginalDpi;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Exports the specified UI element.
        /// </summary>
        /// <param name="uiElement">The UI element that has to be exported.</param>
        /// <param name="outputPath">The output path.</param>
        public void Export(UIElement uiElement, string outputPath)
        {
            // Disposing the image after Save releases the GDI+ bitmap taken from the clipboard.
            using (var image = GetImageFromUiElement(uiElement))
            {
                image.Save(outputPath, ImageFormat.Jpeg);
            }
        }

        /// <summary>
        /// Gets the image from UI element.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <returns></returns>
        private System.Drawing.Image GetImageFromUiElement(UIElement element)
        {
            Size renderingSize = element.RenderSize;
            var width = (int)Math.Round(renderingSize.Width * this.zoomInFactor);
            var height = (int)Math.Round(element.RenderSize.Height * this.zoomInFactor);

            var renderTargetBitmap = new RenderTargetBitmap(width, height, this.qualityDpi, this.qualityDpi, PixelFormats.Default);

            var drawingVisual = new DrawingVisual();

            using (DrawingContext drawingContext = drawingVisual.RenderOpen())
            {
                var visualBrush = new VisualBrush(element);
                // RenderTargetBitmap.Width and Height are in 1/96-inch units, so this rectangle
                // equals the element's render size while the bitmap holds more pixels at the
                // higher DPI.
                var rect = new Rect(new Windows.Point(0, 0), new Windows.Size(renderTargetBitmap.Width, renderTargetBitmap.Height));
                drawingContext.DrawRectangle(visualBrush, null, rect);
            }

            renderTargetBitmap.Render(drawingVisual);

            // The round trip through the clipboard is what turns the WPF bitmap into a
            // System.Drawing.Image; it replaces whatever the clipboard held before.
            Windows.Clipboard.SetImage(renderTargetBitmap);
            return Clipboard.GetImage();
        }
        #endregion
    }
}
