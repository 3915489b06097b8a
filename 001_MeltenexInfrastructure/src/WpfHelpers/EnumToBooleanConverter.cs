namespace Meltenex.Infrastructure.WpfHelpers
{
    using System;
    using System.Windows;
    using System.Windows.Data;

    /// <summary>
    /// Converts from an enum to a boolean and back.
    /// </summary>
    public class EnumToBooleanConverter : IValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        /// Converts from the enum value to a boolean.
        /// </summary>
        /// <param name="value">The value of the enum.</param>
        /// <param name="targetType">The type of the Binding Target Property.</param>
        /// <param name="parameter">The Converter Parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>True if the paramater matches the value.</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null bound value throws here, because Equals is called on it.
            return value.Equals(parameter);
        }

        /// <summary>
        /// Converts from boolean to the specified enum value.
        /// </summary>
        /// <param name="value">Determines whether to return the enum value.</param>
        /// <param name="targetType">The type to convert from.</param>
        /// <param name="parameter">The value of the enum to return.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>The enum value, or <see cref="Binding.DoNothing"/> if <paramref name="value"/> is false.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Returning Binding.DoNothing on false keeps an unchecked radio button from
            // overwriting the source, so only the button being checked writes its enum value back.
            return value.Equals(true) ? parameter : Binding.DoNothing;
        }

        #endregion
    }
}
