using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Data;

using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Windows;
using Autodesk.Windows;
using Autodesk.Civil.AeccUiMgd;

namespace Autodesk.Civil.UIWindows.Ribbon
{
    public class RibbonSpinnerWithUnits : RibbonSpinner
    {
        private UnitsType mUnitsType;

        public UnitsType UnitsType
        {
            get { return mUnitsType; }
            set { mUnitsType = value; }
        }

        /// <summary>
        /// Copies the given RibbonItem to this RibbonItem.  Used for cloning operations or 
        /// creating slideout flyout.
        /// </summary>
        public override void CopyFrom(RibbonItem source)
        {
            base.CopyFrom(source);

            // UnitsType is copied only when the source is also a unit spinner; otherwise this
            // spinner keeps its own setting.
            RibbonSpinnerWithUnits rsbu = source as RibbonSpinnerWithUnits;
            if (rsbu != null)
            {
                this.UnitsType = rsbu.UnitsType;
            }
        }

        #region Accessor Functions

        /// <summary>
        /// This method can be overriden in derived Spinner-class to convert the Display-String
        /// of value to another formatted string.
        /// </summary>
        /// <param name="value">Value of the Spinner as object.</param>
        /// <param name="info">Culture information corresponding to the Assembly.</param>
        /// <returns>Formatted String</returns>
        protected override string ConvertToString(object value, System.Globalization.CultureInfo info)
        {
            // Display text depends on UnitsType, so a copy without its UnitsType would show the
            // same value differently.
            return Autodesk.Civil.AeccUiMgd.DriveDataUtils.Convert(UnitsType.ToString(), (double)value);
        }

        /// <summary>
        /// Converts the Spinner value from a string to an object.
        /// </summary>
        /// <param name="value">Value of the Spinner as String.</param>
        /// <param name="info">Culture information corresponding to the Assembly.</param>
        /// <returns>Spinner-value of type object</returns>
        protected override object ConvertFromString(string value, System.Globalization.CultureInfo info)
        {
            return Autodesk.Civil.AeccUiMgd.DriveDataUtils.ConvertBack(UnitsType.ToString(), value);
        }

        /// <summary>
        /// Validates the new spinner value, and returns a valiated value.
        /// </summary>
        /// <param name="value">Value of the spinner as object</param>
        /// <returns>Validated value of the spinner as object.</returns>
        protected override object ValidateValue(object value)
        {
            object validatedValue = this.Value;
            System.Windows.Data.Binding binding = this.ValueBinding as System.Windows.Data.Binding;

            if (binding != null && binding.ValidationRules.Count > 0)
            {
                foreach (ValidationRule rule in binding.ValidationRules)
                {
                    // Every rule runs; a later valid result overwrites an earlier one, and an
                    // invalid result leaves the previous candidate in place, starting from the
                    // current Value.
                    ValidationResult result = rule.Validate(value, binding.ConverterCulture);

                    if (result.IsValid)
                    {
                        // A valid result may carry a corrected double in ErrorContent, which then
                        // replaces the entered value.
                        if (result.ErrorContent is double)
                        {
                            validatedValue = result.ErrorContent;
                        }
                        else
                        {
                            validatedValue = value;
                        }
                    }
                }
            }
            else if (value != null
                  && value is double
                  && !double.IsNaN((double)value))
            {
                validatedValue = base.ValidateValue(value);
            }

            return validatedValue;
        }

        /// <summary>
        /// Sends the next spin value, bumping up the value by the step multiplier if the 
        /// up argument is true, or bumping down the value by the step multiplier if the up 
        /// argument is false.
        /// </summary>
        /// <param name="value">Value of the Spinner as an object.</param>
        /// <param name="up">Whether to spin-up or spin-down</param>
        /// <returns>Next Spin value</returns>
        protected override object Spin(object value, bool up)
        {
            if (value is double)
            {
                double doubleValue = (double)value;
                // The step is one display unit converted back to the stored value, so a spin moves
                // the shown number by exactly 1 in the current UnitsType rather than by 1 internal
                // unit.
                double step = (double)this.ConvertFromString("1.0", null);
                double newValue = up ? doubleValue + step : doubleValue - step;

                // Spun values pass through the same validation as typed entries, so a rule can
                // clamp or refuse the step.
                return this.ValidateValue(newValue);
            }

            // Only double values can be spun.
            throw new InvalidOperationException("Unsupported object in RibbonSpinner.Value. Override RibbonSpinner.Spin.");
        }

        #endregion
    }
}
