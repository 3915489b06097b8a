/*
 * One-way WPF converter from a PumpType to a therapy icon. Thopaz maps to the ThpPng resource and
 * any other pump type to ThpxPng, and the GDI+ bitmap is turned into a BitmapSource by the
 * infrastructure converter. ConvertBack throws NotSupportedException, so bindings must not write
 * back.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows;
using Meltenex.Infrastructure.WpfHelpers;
using ThopEasyPlus.TherapyLogAndPmpFileHandling;

namespace ThopEasyPlus.WpfHelpers
{
    public class PumpTypeToTherapyIconConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter,
              CultureInfo culture)
        {
            // The value is unboxed directly, so a null or non-PumpType value throws instead of
            // returning a fallback.
            PumpType pumpType = (PumpType)value;
            System.Windows.Media.Imaging.BitmapSource source = null;

            System.Drawing.Bitmap bmp;

            if (pumpType == PumpType.Thopaz)
                bmp = ThopEasyPlusRes.MainWindowRes.ThpPng;
            else
                bmp = ThopEasyPlusRes.MainWindowRes.ThpxPng;

            // A missing resource bitmap leaves the source null, and null is returned.
            if (bmp != null)
            {
                // Converts the GDI+ bitmap to a WPF BitmapSource through an HBITMAP, which the
                // infrastructure converter deletes once the source holds its copy.
                source = (BitmapSource)new BitmapToBitmapSourceConverter().Convert(bmp, targetType, parameter, culture);
            }

            return source;
        }

        public object ConvertBack(object value, Type targetType,
                             object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
