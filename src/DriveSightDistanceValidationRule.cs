/*
 * Accepts a bound value only when it is a non-NaN double, returning a valid result whose content
 * comes from the current drive data's sight-distance check; null, other types and NaN fail without
 * content.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using Autodesk.Civil.AeccUiMgd;
using Autodesk.Civil.UIWindows.Resources;

namespace Autodesk.Civil.UIWindows
{
    public class DriveSightDistanceValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            double val = 0.0;
            if (value != null
                && value is double
                && !Double.IsNaN(val = (double)value))
             {
                return new ValidationResult(true, DriveData.CurrentData.ValidateSightDistance(val));
            }
            return new ValidationResult(false, null);
        }
    }
}
