/*
 * Turns a URI string into a Uri and, under the light theme, inserts "_light" before the first
 * ".dll". ThemedImageSource wraps that Uri in an AdaptiveBitmap.
 */
using System;
using Autodesk.Windows.Media;

namespace Autodesk.Civil.UIWindows
{
    public class ThemedImageUri
    {
        public ThemedImageUri() { }

        public Uri this[string value]
        {
            get
            {

                GetImageSource( value, out Uri uri );

                return uri;
               
            }
        }

        private void GetImageSource( string str, out Uri uri )
        {

            // For example, "Tools.dll" becomes "Tools_light.dll". If the string has no ".dll",
            // IndexOf returns -1 and Insert throws ArgumentOutOfRangeException.
            if ( Autodesk.AutoCAD.Internal.ColorThemeEnum.Theme_Light == ObservableThemedImageSource.Instance.CurrentTheme )
                str = str.Insert( str.IndexOf( ".dll", StringComparison.Ordinal ), "_light" );

            uri = new Uri( str );
        }
    }

    public class ThemedImageSource : ThemedImageUri
    {
        /// <summary>
        /// The new indexer hides the base one, so a ThemedImageUri reference still returns the Uri.
        /// </summary>
        public new System.Windows.Media.ImageSource this[string value]
        {
            get
            {

                return new AdaptiveBitmap( base[value] );

            }
        }
    }
}
