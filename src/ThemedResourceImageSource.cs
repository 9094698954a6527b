/*
 * Appends "_DARK" under the dark theme, so "Open" becomes "Open_DARK", and passes the name to
 * ResourcesHelper.ToImageSource.
 */
using Autodesk.AutoCAD.Internal;

namespace Autodesk.Civil.UIWindows
{
    public class ThemedResourceImageSource
    {
        public System.Windows.Media.ImageSource this[string value]
        {
            get
            {
                string newvalue = value;

                if ( ColorThemeEnum.Theme_Dark == ObservableThemedResourceImageSource.Instance.CurrentTheme)
                    newvalue = newvalue + "_DARK";

                return ResourcesHelper.ToImageSource(  newvalue );

            }
        }
    }
}
