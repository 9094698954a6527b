/*
 * Converts a compass size between an unsigned number and text with a px suffix for WPF binding;
 * for example, 300 becomes "300px" and converts back to 300.
 */
using System;
using System.Windows.Data;
using Autodesk.Civil.AeccUiMgd.PressurePipes;

namespace Autodesk.Civil.UIWindows
{
    [ValueConversion(typeof(UInt32), typeof(String))]
    public class PressureCompassSizeConverter : IValueConverter
    {
        private const string kCompassSizeUnit = "px";

        public object Convert(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            // Any value is shown through ToString with px appended, and a null value throws here.
            return value.ToString() + kCompassSizeUnit;
        }

        public object ConvertBack(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            string valueStr = value as string;

            if (!String.IsNullOrWhiteSpace(valueStr))
            {
                // Example: " 300px " trims to "300px", loses the suffix to become "300" and parses
                // as 300. "300PX" keeps its suffix under the ordinal match, fails to parse and
                // returns null.
                valueStr = valueStr.Trim();

                // Remove the suffix "px" if necessary
                if (valueStr.EndsWith(kCompassSizeUnit, StringComparison.Ordinal))
                {
                    valueStr = valueStr.Substring(0,
                        valueStr.Length - kCompassSizeUnit.Length);
                }

                uint valueInt = 0;
                if (UInt32.TryParse(valueStr, out valueInt))
                {
                    return valueInt;
                }
            }

            // Returning null from ConvertBack causes binding update to fail and the
            // entry fields displays a value error.
            return null;
        }
    }
}
