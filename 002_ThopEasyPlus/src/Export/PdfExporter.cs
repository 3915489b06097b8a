using System;
using System.Diagnostics.Contracts;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using PdfSharp;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace ThopEasyPlus.Export
{
	/// <summary>
	/// Renders a WPF element into a bitmap at the chosen DPI and places it centered on a single
	/// landscape A4 PDF page.
	/// </summary>
	public class PdfExporter
	{
		#region Constants

		private const double OriginalDpi = 96.0;

		#endregion

		#region Member fields

		/// <summary>
		/// Render DPI taken from the ImageQuality enum value; expected to be at least 96.
		/// </summary>
		private readonly double qualityDpi;
		private readonly double zoomInFactor;
		private readonly double zoomOutFactor;

		#endregion

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfExporter"/> class.
		/// </summary>
		/// <param name="imageQuality">The image quality.</param>
		public PdfExporter(ImageQuality imageQuality)
		{
			Contract.Ensures((int)imageQuality >= PdfExporter.OriginalDpi);

			this.qualityDpi = (int)imageQuality;
			// Zoom factors convert between the 96 DPI layout and the render DPI, e.g. 192 DPI
			// gives 2.0 in and 0.5 out.
			this.zoomInFactor = this.qualityDpi / OriginalDpi;
			this.zoomOutFactor = OriginalDpi / this.qualityDpi;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Exports the specified UI element.
		/// </summary>
		/// <param name="uiElement">The UI element.</param>
		/// <param name="outputPath">The output path.</param>
		public void Export(UIElement uiElement, string outputPath)
		{
			PdfDocument doc;
			PdfPage page;
			this.CreateEmptyPdf(out doc, out page);

			var image = GetImageFromUiElement(uiElement);
			var xImage = XImage.FromStream(image);

			// Scales the high-DPI bitmap back to its on-screen size so the page shows it at layout
			// size: the pixels taken at 96 DPI, times 96 / render DPI.
			var imageWidth = XUnit.FromPresentation(xImage.PixelWidth).Point * this.zoomOutFactor;
			var imageHeight = XUnit.FromPresentation(xImage.PixelHeight).Point * this.zoomOutFactor;

			// Shrinks only when the image exceeds the page; the factor is never above 1.
			var resizingFactor = this.GetResizingFactor(imageWidth, imageHeight, page);
			// Offsets center the scaled image, e.g. a 400 pt wide image on an 842 pt page starts
			// at x = 221.
			var x = page.Width.Point / 2 - imageWidth / 2 * resizingFactor;
			var y = page.Height.Point / 2 - imageHeight / 2 * resizingFactor;

			var xgraph = XGraphics.FromPdfPage(page);
			xgraph.DrawImage(xImage, x, y, imageWidth * resizingFactor, imageHeight * resizingFactor);

			xgraph.Save();
			xgraph.Dispose();

			// FileStream is required
			// doc.Save(outputPath) does not work properly, because one process 'hangs' all the other
			using (FileStream stream = File.Create(outputPath))
			{
				doc.Save(stream);
			}

			xImage.Dispose();
			image.Dispose();
		}

		/// <summary>
		/// Creates a new empty pdf document
		/// </summary>
		/// <param name="doc">The doc.</param>
		/// <param name="page">The page.</param>
		private void CreateEmptyPdf(out PdfDocument doc, out PdfPage page)
		{
			page = new PdfPage { Size = PageSize.A4, Orientation = PageOrientation.Landscape };

			doc = new PdfDocument();
			// Content streams are left uncompressed.
			doc.Options.CompressContentStreams = false;
			doc.Options.NoCompression = true;
			doc.AddPage(page);
		}

		/// <summary>
		/// Gets the resizing factor.
		/// </summary>
		/// <param name="imageWidth">Width of the image.</param>
		/// <param name="imageHeight">Height of the image.</param>
		/// <param name="page">The page.</param>
		/// <returns></returns>
		private double GetResizingFactor(double imageWidth, double imageHeight, PdfPage page)
		{
			double resizingFactor;

			// An image that fits on both axes is drawn at its own size.
			if (imageWidth <= page.Width.Point && imageHeight <= page.Height.Point)
			{
				resizingFactor = 1;
			}
			else
			{
				double xResizingFactor = 1;
				double yResizingFactor = 1;

				if (page.Width.Point < imageWidth)
				{
					xResizingFactor = page.Width.Point / imageWidth;
				}

				if (page.Height.Point < imageHeight)
				{
					yResizingFactor = page.Height.Point / imageHeight;
				}

				// The smaller factor keeps the aspect ratio while fitting both width and height.
				resizingFactor = Math.Min(xResizingFactor, yResizingFactor);
			}

			return resizingFactor;
		}

		/// <summary>
		/// Gets the image from UI element.
		/// </summary>
		/// <param name="element">The element.</param>
		/// <returns>The rendered bitmap as PNG, positioned at its start.</returns>
		private Stream GetImageFromUiElement(UIElement element)
		{
			Size renderingSize = element.RenderSize;
			// Pixel size is the render size times the zoom factor, e.g. 800 x 600 at 2.0 gives
			// 1600 x 1200.
			var width = (int)Math.Round(renderingSize.Width * this.zoomInFactor);
			var height = (int)Math.Round(element.RenderSize.Height * this.zoomInFactor);

			var renderTargetBitmap = new RenderTargetBitmap(width, height, this.qualityDpi, this.qualityDpi, PixelFormats.Default);

			var drawingVisual = new DrawingVisual();

			using (DrawingContext drawingContext = drawingVisual.RenderOpen())
			{
				// Drawing through a VisualBrush fills the whole bitmap with the element regardless
				// of its position in its parent.
				var visualBrush = new VisualBrush(element);
				var rect = new Rect(new Point(0, 0), new Size(renderTargetBitmap.Width, renderTargetBitmap.Height));
				drawingContext.DrawRectangle(visualBrush, null, rect);
			}

			renderTargetBitmap.Render(drawingVisual);

			var encoder = new PngBitmapEncoder();
			encoder.Frames.Add(BitmapFrame.Create(renderTargetBitmap));
			var pngStream = new MemoryStream();
			encoder.Save(pngStream);
			pngStream.Position = 0;
			return pngStream;
		}

		#endregion
	}
}
