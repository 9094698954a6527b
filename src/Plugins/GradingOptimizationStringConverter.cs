using System.Windows.Data;
using Autodesk.Civil.UIWindows.Resources;
using System;
using System.Globalization;


namespace Autodesk.Civil.UIWindows.Plugins
{
    /// <summary>
    /// This converter is used for language support.
    /// </summary>
    public class GradingOptimizationStringConverter : IValueConverter
    {
        // This converter is used to replace text in the xaml file.
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The bound value must be a string resource key; any other type throws
            // InvalidCastException here.
            return ResourcesHelper.GetResourceString((string)value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Binding is one-way only, so converting back is unsupported.
            throw new NotImplementedException();
        }
    }
}
