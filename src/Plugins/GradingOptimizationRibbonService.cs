using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Customization;
using Autodesk.AutoCAD.Internal.Windows;
using Autodesk.Civil.UIWindows.Resources;
using Autodesk.Windows;
using System;
using System.Windows.Controls;
using System.Windows.Data;

namespace Autodesk.Civil.UIWindows.Plugins
{
    /// <summary>
    /// Builds the Groundforce promote panel on the Civil 3D Home tab and decides whether it is
    /// shown and how the button behaves.
    /// </summary>
    public static class GradingOptimizationRibbonService
    {
        /// <summary>
        /// The Ribbon UID of the Groundforce promote panel.
        /// </summary>
        private const string GroundforcePanelUID = "ID_CIVIL_GO_UID_1_0_0";
        /// <summary>
        /// The id of the Groundforce promote panel that will be displayed on the Home tab of the civil 3d ribbon.
        /// </summary>
        public const string GroundforcePanelID = "ID_Addins_GroundforcePanel";
        /// <summary>
        /// The id of the button that will open Groundforce.
        /// </summary>
        private const string GroundforceButtonID = "ID_Addins_GroundforcePanel_PromoteGroundforceButton";
        /// <summary>
        /// The tab to display the Groundforce promote panel and button in.
        /// </summary>
        private const string DestinationTabID = "ID_Civil3DHome";

        /// <summary>
        /// Checks if the Home tab already holds the Groundforce panel. If not, it adds a panel and a button to
        /// open the application.
        /// </summary>
        /// <param name="tab">the tab</param>
        public static void OnHomeTabActive(RibbonTab tab)
        {
            // May run every time the Home tab becomes active. The method returns early if the
            // panel is already on the tab, so repeat calls add nothing.
            AddGradingOptimizationButton(tab);
        }

        /// <summary>
        /// Creates a panel with a button and adds it to the home tab ribbon.
        /// </summary>
        /// <param name="tab">the home tab</param>
        private static void AddGradingOptimizationButton(RibbonTab tab)
        {
            if (tab.FindPanel(GroundforcePanelID) != null)
            {
                //the panel and button are already added
                return;
            }
            //Check if the button needs to be hidden because a profile may have
            //removed it
            var isPanelHidden = IsPanelHiddenInProfile();
            var gradingOptiPanelSource = new RibbonPanelSource()
            {
                Id = GroundforcePanelID,
                UID = GroundforcePanelUID,
                Title = Resources.Resources.BUTTON_TITLE_GROUNDFORCE,
                KeyTip = "GO"
            };

            // The panel's UID is the panel ID, not GroundforcePanelUID. That ID is the value
            // matched by FindPanel and by the workspace profile lookup.
            var gradingOptiPanel = new RibbonPanel()
            {
                Source = gradingOptiPanelSource,
                UID = GroundforcePanelID
            };

            var gradingButton = new RibbonButton
            {
                Id = GroundforceButtonID,
                Text = Resources.Resources.PROMOTE_BUTTON_TITLE_GROUNDFORCE,
                CommandHandler = new GradingOptimizationCommandHandler(IsGradingOptimizationInstalled()),
                Orientation = Orientation.Vertical,
                ShowImage = true,
                ShowText = true,
                Size = RibbonItemSize.Large,
                KeyTip = "GF",
                ImageBinding = new Binding
                {
                    Source = ObservableThemedResourceImageSource.Instance,
                    Path = new System.Windows.PropertyPath("Images[grading_optimization_16x16]"),
                },
                LargeImageBinding = new Binding
                {
                    Source = ObservableThemedResourceImageSource.Instance,
                    Path = new System.Windows.PropertyPath("Images[grading_optimization_32x32]"),
                },
                MinWidth = 60,
                ToolTip = new RibbonToolTip
                {
                    Title = Resources.Resources.TOOLTIP_TITLE_LAUNCH_GROUNDFORCE,
                    Content = Resources.Resources.TOOLTIP_CONTENT_LAUNCH_GROUNDFORCE
                }
            };

            gradingOptiPanelSource.Items.Add(gradingButton);
            // Index 2 places the panel third on the tab. Insert throws if the tab holds fewer than
            // two panels.
            tab.Panels.Insert(2, gradingOptiPanel);

            // Visibility is set after the panel is inserted, so a panel hidden by the profile
            // still exists on the tab. The FindPanel check therefore keeps later calls from adding
            // a second copy.
            gradingOptiPanel.IsVisible = !isPanelHidden;

        }

        private static WSRibbonRoot ReadRibbonWorkspaceData()
        {
            var workspaceName = (string)Autodesk.AutoCAD.ApplicationServices.Core.Application.GetSystemVariable("WSCURRENT");
            var ribbonXmlString = RibbonData.LoadXml("WSRibbonRoot", workspaceName);
            if (string.IsNullOrEmpty(ribbonXmlString))
            {
                // A current workspace with no ribbon XML is treated as having no profile settings.
                return null;
            }
            return RibbonUtil.ReadRibbonWorkspaceData(ribbonXmlString);
        }

        private static bool IsPanelHiddenInProfile()
        {
            var ribbonRoot = ReadRibbonWorkspaceData();
            if (ribbonRoot != null)
            {
                //is there a Groundforce panel to promote anywhere?
                foreach (WSRibbonTabSourceReference wsRibbonTabSource in ribbonRoot.WorkspaceTabs)
                {
                    if (wsRibbonTabSource.TabId == DestinationTabID)
                    {
                        foreach (WSRibbonPanelSourceReference wsRibbonPanelSource in wsRibbonTabSource.Panels)
                        {
                            if (wsRibbonPanelSource.PanelId == GroundforcePanelID)
                            {
                                // Only the first matching panel entry on the Home tab decides. The
                                // panel is hidden when the profile sets Show to false.
                                return !wsRibbonPanelSource.Show;
                            }
                        }
                    }
                }
            }
            // With no workspace ribbon data, or no entry for this panel on the Home tab, the panel
            // stays visible.
            return false;
        }
        private static bool IsGradingOptimizationInstalled()
        {
            // Any failure in the registry read or the assembly scan is swallowed, and the tool is
            // reported as not installed.
            try
            {
                using (RegistryKey key = Autodesk.AutoCAD.Runtime.Registry.LocalMachine.OpenSubKey(@"Software\Autodesk\Groundforce", false))
                {
                    var installLocation = key?.GetValue("InstallLocation") as string;
                    if (installLocation != null && System.IO.Directory.Exists(installLocation))
                    {
                        return true;
                    }
                }
                foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    if (assembly.GetName().Name == "AeccUiMgdTerrainOpt")
                    {
                        return true;
                    }
                }
            }
            catch
            {
            }
            return false;
        }
    }
}
