/*
 * One-way WPF converter that turns a DateTime into text using the invariant culture's default
 * format, whatever culture is passed in.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;

namespace Meltenex.Infrastructure.WpfHelpers
{
    public sealed class DateTimeToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string dateTimeText = string.Empty;
            // Anything that is not a DateTime, including null, becomes null here and therefore
            // yields an empty string.
            DateTime? time = value as DateTime?;
            if (time.HasValue)
            {
                dateTimeText = time.Value.ToString(CultureInfo.InvariantCulture);
            }
            return dateTimeText;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
