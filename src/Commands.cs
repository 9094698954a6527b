using System.Diagnostics;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.Windows;
using Microsoft.Win32;

namespace Autodesk.Civil.UIWindows
{
    /// <summary>
    /// Represents a set of custom AutoCAD commands used by the Civil 3D Ribbon UI.
    /// </summary>
    public class Commands
    {
        /// <summary>
        /// Opens a URL in the default web browser.
        /// </summary>
        /// <param name="url">The URL to open.</param>
        private static void OpenUrl(string url)
        {
            // Null or empty URLs are ignored without error.
            if (url != null && url.Length > 0)
            {
                // UseShellExecute must be true so the shell opens the URL in the default browser.
                // On .NET Core and later it defaults to false, and starting a URL that way fails.
                Process.Start(new ProcessStartInfo(url)
                {
                    UseShellExecute = true
                });
            }
        }

        /// <summary>
        /// Opens the downloads section for the offline help documentation.
        /// </summary>
        [CommandMethod("BelretecOpenDownloadOfflineHelp")]
        public static void BelretecOpenDownloadOfflineHelp()
        {
            // The URL is read from the product key under HKEY_LOCAL_MACHINE; if the value is
            // absent, nothing is opened.
            using var key = Microsoft.Win32.Registry.LocalMachine
                .OpenSubKey(Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.Current.MachineRegistryProductRootKey);
            object url = key.GetValue("HelpDownloadURL");
            if (url != null)
            {
                OpenUrl((string)url);
            }
        }

        /// <summary>
        /// Opens the Civil 3D Knowledge Base page.
        /// </summary>
        [CommandMethod("BelretecOpenKnowledgeBase")]
        public static void BelretecOpenKnowledgeBase()
        {
            // The address comes from the resources, so it can change without touching this code.
            OpenUrl(Resources.Resources.KNOWLEDGE_BASE_URL);
        }

        /// <summary>
        /// Opens the discussion group page.
        /// </summary>
        [CommandMethod("BelretecOpenDiscussionGroup")]
        public static void BelretecOpenDiscussionGroup()
        {
            OpenUrl(Resources.Resources.DISCUSSION_GROUP_URL);
        }

        /// <summary>
        /// Opens the Civil 3D community site.
        /// </summary>
        [CommandMethod("BelretecOpenMosaicCommunity")]
        public static void BelretecOpenMosaicCommunity()
        {
            OpenUrl(Resources.Resources.MOSAIC_COMMUNITY_URL); 
        }

        /// <summary>
        /// Opens the developer resources page.
        /// </summary>
        [CommandMethod("BelretecOpenDeveloperResources")]
        public static void BelretecOpenDeveloperResources()
        {
            OpenUrl(Resources.Resources.DEVELOPER_RESOURCES_URL);
        }

        /// <summary>
        /// Opens the product feedback page.
        /// </summary>
        [CommandMethod("BelretecOpenProductFeedback")]
        public static void BelretecOpenProductFeedback()
        {
            OpenUrl(Resources.Resources.PRODUCT_FEEDBACK_URL);
        }

        /// <summary>
        /// Opens the AutoDesk InfraWorks page.
        /// </summary>
        [CommandMethod("BelretecOpenInfraWorksPage")]
        public static void BelretecOpenInfraWorksPage()
        {
            OpenUrl(Resources.Resources.INFRAWORKS_URL);
        }

        /// <summary>
        /// Clears the trace listeners.
        /// </summary>
        [CommandMethod("BelretecDisableTraceListener")]
        public static void BelretecDisableTraceListener()
        {
            // Removes every listener for the whole process, including the default one. Trace
            // output then goes nowhere until listeners are added again.
            Trace.Listeners.Clear();
        }

        /// <summary>
        /// Opens the Civil 3D Group network site.
        /// </summary>
        [CommandMethod("BelretecOpenGroupNetwork")]
        public static void BelretecOpenGroupNetwork()
        {
            OpenUrl(Resources.Resources.GROUP_NETWORK_URL);
        }
    }
}
