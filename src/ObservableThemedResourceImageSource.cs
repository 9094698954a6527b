/*
 * Follows the COLORTHEME system variable for images named by resource, through one shared object.
 * The private constructor reads the theme and subscribes to its changes, and the handler updates
 * CurrentTheme. ThemedResourceImageSource reads CurrentTheme through Instance when it chooses a
 * resource name.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Internal;
using System.ComponentModel;

namespace Autodesk.Civil.UIWindows
{
    public class ObservableThemedResourceImageSource : INotifyPropertyChanged
    {
        private static ObservableThemedResourceImageSource mInstance;
        private ColorThemeEnum mCurrentTheme;

        public static ObservableThemedResourceImageSource Instance
        {
            get
            {
                if ( mInstance == null )
                {
                    mInstance = new ObservableThemedResourceImageSource();
                }
                return mInstance;
            }
        }

        private ObservableThemedResourceImageSource()
        {
            // Without a SystemVariable under this name, the theme stays at the enum default and no
            // later change is seen.
            if ( Application.UIBindings.SystemVariables[ "COLORTHEME" ] is Autodesk.AutoCAD.Windows.Data.SystemVariable variableColor )
            {
                // Unboxing as short throws InvalidCastException if Value holds another type.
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
            // Only Images is raised, because this class has no Uris property. Bindings then re-run
            // the indexer on the same cached object, which now sees the new theme.
            if ( PropertyChanged != null )
            {
                PropertyChanged( this, new PropertyChangedEventArgs( "Images" ) );
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Static and built on first read, so every lookup shares one indexer object.
        /// </summary>
        private static ThemedResourceImageSource mThemedImageSource = null;
        public ThemedResourceImageSource Images
        {
            get
            {
                if ( mThemedImageSource == null )
                {
                    mThemedImageSource = new ThemedResourceImageSource();
                }
                return mThemedImageSource;
            }
        }
    }
}
