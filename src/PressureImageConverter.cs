/*
 * Holds three WPF converters for pressure pipe views. The first turns a list item's icon handle
 * into an image. The second picks a themed image by name from a boolean. The third passes a toggle
 * state through while running a command macro when the user flips the toggle.
 */
using System;
using System.Windows.Data;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Autodesk.Civil.AeccUiMgd.PressurePipes;

namespace Autodesk.Civil.UIWindows
{
    public class PressureImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            ImageSource src = null;
            // The cast throws for any value that is not PressureListData, including null.
            PressureListData data = (PressureListData)value;

            // A zero handle yields a null image rather than an exception.
            if (data.Icon != System.IntPtr.Zero)
            {
                src = Imaging.CreateBitmapSourceFromHIcon(data.Icon,
                    System.Windows.Int32Rect.Empty,
                    BitmapSizeOptions.FromEmptyOptions());

                // Freezing makes the image read-only, so WPF can use it from other threads.
                if (src != null && src.CanFreeze)
                {
                    src.Freeze();
                }
            }

            return src;
        }

        public object ConvertBack(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            // Only the display direction is supported, so a two-way binding throws on write-back.
            throw new NotSupportedException();
        }
    }

    [ValueConversion(typeof(bool), typeof(ImageSource))]
    public class PressureBoolean2ImageConverter : IValueConverter
    {
        public string TrueImage { get; set; }
        public string FalseImage { get; set; }

        public object Convert(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            // Convert.ToBoolean maps null to false, so a null value shows FalseImage.
            string imageResourceName = System.Convert.ToBoolean(value) ? TrueImage : FalseImage;
            return ObservableThemedImageSource.Instance.Images[imageResourceName];
        }

        public object ConvertBack(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    [ValueConversion(typeof(bool), typeof(bool))]
    public class PressureToggleButtonConverter : IValueConverter
    {
        public string OffMacro { get; set; }      // through binding
        public string OnMacro { get; set; }       // through binding

        public object Convert(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }

        public object ConvertBack(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            // Runs the macro for the new state, then returns the value unchanged so the source
            // still receives it. An empty macro for that state just skips the command.
            if ((bool)value == true)
            {
                if (!String.IsNullOrEmpty(OnMacro))
                {
                    LayoutData.CurrentData.ExcuteCommand(OnMacro);
                }
            }
            else if (!String.IsNullOrEmpty(OffMacro))
            {
                LayoutData.CurrentData.ExcuteCommand(OffMacro);
            }

            return value;
        }
    }
}
