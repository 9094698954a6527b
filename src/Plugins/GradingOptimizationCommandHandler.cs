using System;
using System.IO;
using System.Windows.Input;
using Autodesk.Civil.UIWindows;
using System.Windows;

namespace Autodesk.Civil.UIWindows.Plugins
{
    /// <summary>
    /// This class represents a command handler that is configured to the Grading Optimization button on the ribbon.
    /// </summary>
    internal class GradingOptimizationCommandHandler : ICommand
    {
        private const string Grading_Optimization_RegkeyLocation = "Software\\Autodesk\\Grading Optimization\\";
        private const string gradingOptimizationAssemblyName = "AeccUiMgdTerrainOpt";

        /// <summary>
        /// Represents ICommand object that wraps execute method of the Grading Optimization button.
        /// </summary>
        private static GradingOptimizationCommandHandler m_CommandHandler;

        /// <summary>
        /// Gets a wrapper class that is used when the UI command for the Grading Optimization button is triggered.
        /// </summary>
        public static ICommand CommandHandler
        {
            get
            {
                // The instance is created lazily and without locking. The ribbon accesses it from
                // the UI thread.
                if (m_CommandHandler == null)
                {
                    m_CommandHandler = new GradingOptimizationCommandHandler();
                }
                return m_CommandHandler;
            }
        }

        /// <summary>
        /// The install state given when the button was built; null when the handler checks it at
        /// each click.
        /// </summary>
        private readonly bool? m_isInstalled;

        public GradingOptimizationCommandHandler(bool? isInstalled = null)
        {
            m_isInstalled = isInstalled;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            // The button is always enabled, so CanExecuteChanged is never raised.
            return true;
        }

        private static bool IsGradingOptimizationInstalled()
        {
            try
            {
                // try to get the Grading Optimization install location from registry
                using (Autodesk.AutoCAD.Runtime.RegistryKey key = Autodesk.AutoCAD.Runtime.Registry.LocalMachine.OpenSubKey(GORegistryLocation, false))
                {
                    // verify that install location is specified
                    string installLocation = key?.GetValue("InstallLocation") as string;
                    // A registry value that is missing or not a string skips straight to the
                    // loaded-assembly check below.
                    if (installLocation != null)
                    {
                        // verify that install location exists
                        if (Directory.Exists(installLocation))
                        {
                            // return true if the install folder exists
                            return true;
                        }
                    }
                }

                // try to determine if Grading Optimization is loaded in AutoCAD 
                var loaded = AppDomain.CurrentDomain.GetAssemblies();
                // The add-on counts as present when its assembly is already loaded into this
                // AppDomain, even with no install folder recorded.
                foreach (var load in loaded)
                {
                    if (load.GetName().Name == gradingOptimizationAssemblyName)
                    {
                        return true;
                    }
                }
            }
            catch (Exception)
            {
            }

            // Any exception from the registry or the assembly scan is swallowed, so the button
            // then treats the add-on as not installed.
            return false;
        }

        public void Execute(object parameter)
        {
            // The user is not running Grading Optimization.
            if (!(m_isInstalled ?? IsGradingOptimizationInstalled()))
            {
                // The click time is recorded before the dialog opens, because ShowDialog blocks
                // until the user closes it.
                RecordClickTimeInRegistry(GOPromoteClickTime);

                // the Not Installed UI
                GradingOptimizationNotInstalledDialog.ShowGradingOptimizationNotInstalledDialog();
            }
            // The user is running a version of Grading Optimization.
            else
            {
                // the Installed UI
                GradingOptimizationInstalledDialog.ShowGradingOptimizationInstalledDialog();
            }
        }

        public static string GORegistryLocation
        {
            get
            {
                string goRegLocation = Grading_Optimization_RegkeyLocation;
                // Appending the release market version keeps one registry key per host release.
                // With an empty version the base key is used as is, trailing backslash included.
                string gradingOptimizationRelease = Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.Current.releaseMarketVersion;
                if (!string.IsNullOrEmpty(gradingOptimizationRelease))
                {
                    goRegLocation += gradingOptimizationRelease;
                }
                return goRegLocation;
            }
        }

        public static readonly string GOPromoteClickTime = "GOPromoteClickTime";
        public static readonly string GOInstallLinkClickTime = "GOInstallLinkClickTime";

        /// <summary>
        /// Handles recording click time in the registry.
        /// </summary>
        /// <param name="clickTimeKey">Name of the UTC FileTime registry key.</param>
        public static void RecordClickTimeInRegistry(string clickTimeKey)
        {
            // Open registry key
            var regKey = Autodesk.AutoCAD.Runtime.Registry.CurrentUser.OpenSubKey(GORegistryLocation, true);
            // Reading the key is tried first. CreateSubKey is used only when the per-user key for
            // this release is absent.
            if (regKey == null)
            {
                regKey = Autodesk.AutoCAD.Runtime.Registry.CurrentUser.CreateSubKey(GORegistryLocation, Microsoft.Win32.RegistryKeyPermissionCheck.ReadWriteSubTree);
            }

            // Initialize registry key if it doesn't already exist
            if (regKey != null)
            {
                // Only the first click is kept. An existing value is never overwritten, so the
                // stored time marks the earliest click for this release.
                if(regKey.GetValue(clickTimeKey) == null)
                {
                    // The value is stored as a UTC FileTime, a 64-bit count of 100-nanosecond
                    // ticks since 1601.
                    regKey.SetValue(clickTimeKey, DateTime.UtcNow.ToFileTimeUtc());
                }
                regKey.Dispose();
            }
        }
    }
}
