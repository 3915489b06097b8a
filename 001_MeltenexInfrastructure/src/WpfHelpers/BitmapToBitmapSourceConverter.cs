namespace Meltenex.Infrastructure.WpfHelpers
{
    using System;
    using System.Drawing;
    using System.Globalization;
    using System.Runtime.InteropServices;
    using System.Windows;
    using System.Windows.Data;
    using System.Windows.Media.Imaging;

    /// <summary>
    /// Converts a GDI+ bitmap to a WPF bitmap source.
    /// </summary>
    public sealed class BitmapToBitmapSourceConverter : IValueConverter
    {
        [DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            BitmapSource bitmapSource = null;
            var bitmap = value as Bitmap;
            if (bitmap != null)
            {
                // A null or non-Bitmap value yields null instead of a source. GetHbitmap makes a
                // new GDI handle on every call; the source holds a copy, so the handle is deleted.
                IntPtr hBitmap = bitmap.GetHbitmap();
                try
                {
                    bitmapSource = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(
                        hBitmap, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                }
                finally
                {
                    DeleteObject(hBitmap);
                }
            }

            return bitmapSource;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only; binding back to the source throws.
            throw new NotSupportedException();
        }

        #endregion
    }
}
