/*
 * Keeps one shared object that follows the COLORTHEME system variable and offers theme-aware image
 * and URI lookups to bindings. The private constructor reads the variable once and subscribes to
 * its changes. Each change stores the new theme and raises notifications for Images and Uris.
 * Images and Uris return lazily created lookup objects that read CurrentTheme through Instance on
 * every lookup, so the value this handler keeps current decides which image is chosen.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Internal;
using System.ComponentModel;

namespace Autodesk.Civil.UIWindows
{
    public class ObservableThemedImageSource : INotifyPropertyChanged
    {
        /// <summary>
        /// Created on the first read of Instance, so the constructor and its subscription run only
        /// once.
        /// </summary>
        private static ObservableThemedImageSource mInstance;
        private ColorThemeEnum mCurrentTheme;

        public static ObservableThemedImageSource Instance
        {
            get
            {
                if ( mInstance == null )
                {
                    mInstance = new ObservableThemedImageSource();
                }
                return mInstance;
            }
        }

        private ObservableThemedImageSource()
        {
            // If COLORTHEME is not a SystemVariable here, mCurrentTheme keeps the enum's default
            // value and no handler is attached, so the theme is never refreshed.
            if ( Application.UIBindings.SystemVariables[ "COLORTHEME" ] is Autodesk.AutoCAD.Windows.Data.SystemVariable variableColor )
            {
                // Value is unboxed as a short before the enum conversion, and a boxed value of any
                // other type throws InvalidCastException.
                mCurrentTheme = (ColorThemeEnum)(short)variableColor.Value;
                variableColor.PropertyChanged += NotifyColorThemeChanged;
            }
        }

        public ColorThemeEnum CurrentTheme
        {
            get { return mCurrentTheme; }
        }
        private void NotifyColorThemeChanged(object sender, PropertyChangedEventArgs e)
        {
            if ( sender is Autodesk.AutoCAD.Windows.Data.SystemVariable variableTheme )
            {
                mCurrentTheme = (ColorThemeEnum)(short)variableTheme.Value;
            }
            // The same cached lookup objects are still returned, so raising Images and Uris is
            // what makes bindings re-read their indexers and pick up the new theme.
            if ( PropertyChanged != null )
            {
                PropertyChanged( this, new PropertyChangedEventArgs( "Images" ) );
                PropertyChanged( this, new PropertyChangedEventArgs( "Uris" ) );
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private static ThemedImageSource mThemedImageSource = null;
        private static ThemedImageUri mThemedImageUri = null;
        public ThemedImageSource Images
        {
            get
            {
                if ( mThemedImageSource == null )
                {
                    mThemedImageSource = new ThemedImageSource();
                }
                return mThemedImageSource;
            }
        }

        public ThemedImageUri Uris
        {
            get
            {
                if ( mThemedImageUri == null )
                {
                    mThemedImageUri = new ThemedImageUri();
                }
                return mThemedImageUri;
            }
        }
    }
}
