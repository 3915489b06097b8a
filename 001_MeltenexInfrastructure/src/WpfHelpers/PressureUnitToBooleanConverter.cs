namespace Meltenex.Infrastructure.WpfHelpers
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    /// <summary>
    /// A converter that reports whether a pressure unit equals the unit given as the converter parameter.
    /// </summary>
    public class PressureUnitToBooleanConverter : IValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        /// Modifies the source data before passing it to the target for display in the UI.
        /// </summary>
        /// <param name="value">The source data being passed to the target.</param>
        /// <param name="targetType">The type of the target property, as a type reference (System.Type for Microsoft .NET, a TypeName helper struct for Visual C++ component extensions (C++/CX)).</param>
        /// <param name="parameter">An optional parameter to be used in the converter logic.</param>
        /// <param name="culture">The culture of the conversion.</param>
        /// <returns>The value to be passed to the target dependency property.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // value must not be null, because Equals is called on it. The result is true only when
            // value's own Equals accepts the parameter, so both must be of compatible types.
            return value.Equals(parameter);
        }

        /// <summary>
        /// Modifies the target data before passing it to the source object.  This method is called only in TwoWay bindings. 
        /// </summary>
        /// <param name="value">The target data being passed to the source.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The pressure unit to pass to the source when the value is true.</param>
        /// <param name="culture">The culture of the conversion.</param>
        /// <returns>The value to be passed to the source object.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) // view to viewmodel
        {
            // A false or non-boolean value leaves the source unchanged; only a true value writes
            // the parameter back as the new unit. A null value throws here as well.
            if (!value.Equals(true))
            {
                return Binding.DoNothing;
            }
            return parameter;
        }

        #endregion
    }
}
