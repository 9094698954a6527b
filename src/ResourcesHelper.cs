/*
 * Reads localized strings and images from the UI resource assembly and turns images into WPF
 * ImageSource objects. ToImageSource(string) converts a resource Icon or Bitmap. For any other
 * object, or a missing key, it falls back to looking the name up as a ribbon icon in host modules,
 * trying them in an order set by the current color theme.
 */
using System;
using System.Drawing;
using System.Resources;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Interop;

using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.Civil.DataShortcuts;

namespace Autodesk.Civil.UIWindows
{
    /// <summary>
    /// Helper class so dialogs can access resource strings.
    /// Provides access to strings in localized resource .dll
    /// </summary>
    public class ResourcesHelper
    {
        #region Gdi32.dll
        /// <summary>
        /// Frees the GDI bitmap that Bitmap.GetHbitmap creates for ToImageSource(Bitmap).
        /// </summary>
        [DllImport("gdi32.dll")] [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool DeleteObject(
            IntPtr                  hObject);
        #endregion

        #region Private Methods
        internal static string GetResourceString(string key)
        {
            // Passing the resource class's Culture lets the resource manager use the current UI
            // culture when that Culture is null.
            return Autodesk.Civil.UIWindows.Resources.Resources.ResourceManager.GetString(key, Autodesk.Civil.UIWindows.Resources.Resources.Culture);
        }

        #endregion

        #region ImageSource Conversion

        public static ImageSource ToImageSource(String iconName)
        {
            Object obj = Autodesk.Civil.UIWindows.Resources.Resources.ResourceManager.GetObject(iconName, Autodesk.Civil.UIWindows.Resources.Resources.Culture);

            if (obj is Icon)
                return (ToImageSource((Icon)obj));

            if (obj is Bitmap)
                return (ToImageSource((Bitmap)obj));

            // An unknown key returns null from GetObject and also ends up here.
            return GetC3DRibbonIcon(iconName);
        }

        internal static ImageSource ToImageSource(Icon icon)
        {
            return Imaging.CreateBitmapSourceFromHIcon(
                icon.Handle,
                System.Windows.Int32Rect.Empty,
                BitmapSizeOptions.FromEmptyOptions());
        } // ToImageSource

        internal static ImageSource ToImageSource(System.Drawing.Bitmap bitmap)
        {
            IntPtr hBitmap = bitmap.GetHbitmap();

            BitmapSource bs = Imaging.CreateBitmapSourceFromHBitmap(
                hBitmap,
                IntPtr.Zero,
                System.Windows.Int32Rect.Empty,
                BitmapSizeOptions.FromEmptyOptions());

            // GetHbitmap hands the caller a new GDI handle on every call; freeing it here avoids
            // leaking one handle per conversion.
            DeleteObject(hBitmap);

            return bs;
        }

        private static ImageSource GetC3DRibbonIcon(string ID)
        {
            ImageSource imageSource = null;
            bool isLightColorTheme = IsLightColorTheme();
            // Example: in the light theme the order is C3D.dll, acadbtn_light.xmx, acadbtn.xmx; in
            // the dark theme the two button modules swap places.
            string[] modules = { "C3D.dll", isLightColorTheme ? "acadbtn_light.xmx" : "acadbtn.xmx", isLightColorTheme ? "acadbtn.xmx" : "acadbtn_light.xmx" };
            foreach (var module in modules)
            {
                // A module that cannot supply the image throws and is skipped. If no module can
                // supply it, null is returned.
                try
                {
                    imageSource = new BitmapImage(new Uri(string.Format("res:///{0}/$10/${1}", module, ID)));
                }
                catch (Exception) { }
                if (imageSource != null)
                    break;
            }
            return imageSource;
        }

        internal static bool IsLightColorTheme()
        {
            // Only a COLORTHEME value of 1 counts as light. The unboxing cast expects the variable
            // to come back as Int16.
            return (Int16)Application.GetSystemVariable("COLORTHEME") == 1;
        }

        #endregion
    }
}
