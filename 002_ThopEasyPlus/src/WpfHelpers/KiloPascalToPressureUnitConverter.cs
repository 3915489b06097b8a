/*
 * WPF multi-value converter that turns a pressure stored in kilopascals into the selected
 * PressureUnit for display. Each unit has a factor giving the kPa in one unit of it. Convert
 * divides by that factor and ConvertBack multiplies by it, so the two typed overloads invert each
 * other. Converting back through a binding is not supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace ThopEasyPlus.WpfHelpers
{
    public class KiloPascalToPressureUnitConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            double result = double.NaN;
            // Expects the kPa value at index 0 and the unit at index 1. If either has another
            // type, such as an unset binding value, NaN is returned instead of throwing.
            if (values[0] is double && values[1] is PressureUnit)
            {
                var pressure = (double) values[0];
                var currentPressureUnit = (PressureUnit) values[1];
                result = Convert(pressure, currentPressureUnit);
            }

            return result;
        }

        public double Convert(double kPaValue, PressureUnit targetPressureUnit)
        {
            double result;
            double currentFactor;
            switch (targetPressureUnit)
            {
                case PressureUnit.KiloPascal:
                    currentFactor = 1;
                    break;
                case PressureUnit.MilliBar:
                    // 1 mbar is 0.1 kPa, so 2 kPa / 0.1 gives 20 mbar. Likewise, 1.3332 kPa /
                    // 0.13332 gives 10 mmHg.
                    currentFactor = 1d / 10d;
                    break;
                case PressureUnit.MillimetersOfMercury:
                    currentFactor = 0.13332;
                    break;
                case PressureUnit.CentimeterOfWater:
                    currentFactor = 0.098067;
                    break;
                default:
                    // An enum value not listed here throws ArgumentOutOfRangeException, so a new
                    // unit must be added to both switch blocks.
                    throw new ArgumentOutOfRangeException();
            }

            result = kPaValue / currentFactor;

            return result;
        }

        /// <summary>
        /// Throws NotSupportedException, so any binding that converts back through this object
        /// fails.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Inverse of the typed Convert: it multiplies by the same factor, so 20 mbar * 0.1 returns
        /// 2 kPa.
        /// </summary>
        public double ConvertBack(double convertedValue, PressureUnit currentPressureUnit)
        {
            double result;
            double currentFactor;
            switch (currentPressureUnit)
            {
                case PressureUnit.KiloPascal:
                    currentFactor = 1;
                    break;
                case PressureUnit.MilliBar:
                    currentFactor = 1d / 10d;
                    break;
                case PressureUnit.MillimetersOfMercury:
                    currentFactor = 0.13332;
                    break;
                case PressureUnit.CentimeterOfWater:
                    currentFactor = 0.098067;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            result = convertedValue * currentFactor;

            return result;
        }
    }
}
