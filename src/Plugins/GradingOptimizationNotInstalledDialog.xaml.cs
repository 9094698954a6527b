using System;
using System.Diagnostics;
using System.Globalization;
using System.Windows;
using System.Windows.Input;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.Civil.UIWindows.Resources;
using Autodesk.Windows;
using Autodesk.Civil.UIWindows.Plugins;
using System.Windows.Interop;
using System.Windows.Navigation;

namespace Autodesk.Civil.UIWindows.Plugins
{
    /// <summary>
    /// Interaction logic for GradingOptimizationNotInstalledDialog.xaml.
    /// </summary>
    public partial class GradingOptimizationNotInstalledDialog : Window
    {
        public GradingOptimizationNotInstalledDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Display the Grading Optimization Dialog with some text about what Grading Optimization is.
        /// </summary>
        public static void ShowGradingOptimizationNotInstalledDialog()
        {
            var window = new GradingOptimizationNotInstalledDialog();

            // show the window as an AutoCAD modal dialog
            IntPtr hwnd = Autodesk.AutoCAD.ApplicationServices.Core.Application.MainWindow.Handle;
            new WindowInteropHelper(window).Owner = hwnd;
            window.ShowDialog();
        }


        /// <summary>
        /// Launch the install link embedded in a TextBlock, localized to the display language.
        /// </summary>
        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // The install-link click is recorded under its own value name, separate from the
            // button click time.
            GradingOptimizationCommandHandler.RecordClickTimeInRegistry(GradingOptimizationCommandHandler.GOInstallLinkClickTime);
            CultureInfo displayCulture = Autodesk.Civil.UIWindows.Resources.Resources.Culture;
            if (displayCulture == null)
            {
                // Without a resource culture override, the product's LCID is used, with user
                // overrides of the culture allowed.
                displayCulture = new CultureInfo(SystemObjects.DynamicLinker.ProductLcid, true);
            }
            string lcid = displayCulture.ThreeLetterWindowsLanguageName;
            var uri = e.Uri.AbsoluteUri;
            // The link in the XAML carries the English code. Every occurrence of it in the
            // absolute URI is swapped for the display language's three-letter Windows name.
            var hyperlink = uri.Replace("ENU", lcid);
            // UseShellExecute is needed on .NET 8 to open a URL in the default browser; otherwise
            // Process.Start treats it as an executable.
            ProcessStartInfo psi = new ProcessStartInfo(hyperlink)
            {
                UseShellExecute = true
            };
            Process.Start(psi);
            // Marking the event handled stops WPF from trying to navigate the hyperlink itself.
            e.Handled = true;
        }

        /// <summary>
        /// Close the window
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {

            Close();
        }

        /// <summary>
        /// Let the user drag the window.
        /// </summary>
        private void StackPanel_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
                this.DragMove();
        }

    }
}
