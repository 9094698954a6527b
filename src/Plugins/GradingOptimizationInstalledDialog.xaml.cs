using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.Windows;
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;

namespace Autodesk.Civil.UIWindows.Plugins
{
    /// <summary>
    /// Interaction logic for GradingOptimizationInstalledDialog.xaml.
    /// </summary>
    public partial class GradingOptimizationInstalledDialog : Window
    {
        public GradingOptimizationInstalledDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Display the Grading Optimization Dialog with some text about what Grading Optimization is.
        /// </summary>
        public static void ShowGradingOptimizationInstalledDialog()
        {
            var dialog = new GradingOptimizationInstalledDialog();

            // show the window as an AutoCAD modal dialog
            IntPtr hwnd = Autodesk.AutoCAD.ApplicationServices.Core.Application.MainWindow.Handle;
            // Setting the AutoCAD main window as owner keeps the dialog in front of it and centred
            // on it while ShowDialog blocks input to the host.
            new WindowInteropHelper(dialog).Owner = hwnd;
            dialog.ShowDialog();
        }

        /// <summary>
        /// Close the window.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Lets the user drag the window.
        /// </summary>
        private void StackPanel_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove must be called only while the left button is down, or it throws.
            if (e.ChangedButton == MouseButton.Left)
                this.DragMove();
        }
    }
}
