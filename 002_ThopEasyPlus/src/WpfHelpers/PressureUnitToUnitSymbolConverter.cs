using System;
using System.Globalization;
using System.Windows.Data;

namespace ThopEasyPlus.WpfHelpers
{
    /// <summary>
    /// Gives the symbol of a PressureUnit, for the pressure axis and the views.
    /// </summary>
    public class PressureUnitToUnitSymbolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unset or wrongly typed bindings show no symbol instead of throwing.
            return value is PressureUnit ? Convert((PressureUnit)value) : string.Empty;
        }

        public string Convert(PressureUnit pressureUnit)
        {
            switch (pressureUnit)
            {
                case PressureUnit.KiloPascal:
                    return "kPa";
                case PressureUnit.MilliBar:
                    return "mbar";
                case PressureUnit.MillimetersOfMercury:
                    return "mmHg";
                case PressureUnit.CentimeterOfWater:
                    return "cmH2O";
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
