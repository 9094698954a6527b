/*
 * Event handlers that keep the application's ribbon in step with the ribbon palette set, open
 * documents, the current selection and some shared UI data. Loading or restoring the ribbon
 * registers per-tab handlers. Contextual tabs are then filtered, reordered and retitled as they
 * are displayed, activated or made visible. Document events refresh contextual tabs, reload layout
 * data and toggle a template-defaults button. Selection changes choose one branch by selection
 * content and show or hide the pressure layout tabs. The handlers share the static per-tab store
 * s_Tab2LocalData, cleared on unload, and the cached projection title sProjectionTabTitle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;

using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Ribbon;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Windows;// this is for palettes
using Autodesk.AutoCAD.Windows.Data;
using Autodesk.Civil.ApplicationServices;

using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using System.IO;

using Autodesk.Internal.Windows;
using Autodesk.Windows;

namespace Autodesk.Civil.UIWindows
{
    public partial class RibbonServices
    {
        /// <summary>
        /// Returns the first image that can be built from three resource containers tried in order:
        /// C3D.dll, then the container for the current theme, then the other theme's. For a light
        /// theme the order is C3D.dll, acadbtn_light.xmx, acadbtn.xmx; for a dark theme the two xmx
        /// names swap. If every attempt fails the result is null.
        /// </summary>
        static private ImageSource GetC3DRibbonIcon(String ID)
        {
            ImageSource res = null;

            // Check if current theme is light, substitute light colors if so

            bool bLightTheme = ResourcesHelper.IsLightColorTheme();

            // There are two task images container names (1 per theme).

            List<string> szResNames = new List<string>() { "C3D.dll", bLightTheme ? "acadbtn_light.xmx" : "acadbtn.xmx",
                bLightTheme ? "acadbtn.xmx" : "acadbtn_light.xmx" };

            foreach (string name in szResNames)
            {
                try
                {
                    // A failed construction throws and is swallowed below, so res stays null and
                    // the loop moves on to the next container.
                    res = new BitmapImage(new System.Uri(string.Format("res:///{0}/$10/${1}", name, ID)));
                }
                catch (Exception) { }

                if (res != null)
                {
                    break;
                }
            }

            return res;
        }

        /// <summary>
        /// Used both after the palette set loads and after a workspace restore. Besides wiring
        /// every tab, it runs the activation logic for whichever tab is already active, because
        /// that tab became active before any Activated handler was attached.
        /// </summary>
        static void OnRibbonPaletteSetLoaded(RibbonPaletteSet paletteSet)
        {
            //register contextual-tab event handlers
            foreach (RibbonTab tab in paletteSet.RibbonControl.Tabs)
            {
                // Handlers are registered on every tab, not only contextual ones, so later
                // activations and property changes are seen. The per-tab flag keeps a tab that is
                // later displayed as a contextual tab from being registered twice.
                RegisterContextualTabChangeEventHandlers(tab);

                // if an active tab, then activating it.
                if (tab.IsActive)
                {
                    OnTabActivated(tab);
                }
            }
        }
       


        static void RibbonPaletteSet_Loaded(object sender, EventArgs e)
        {
            OnRibbonPaletteSetLoaded(sender as RibbonPaletteSet);
        }

        /// <summary>
        /// A restored workspace brings its ribbon back, so the ribbon is set up again as after a
        /// workspace load.
        /// </summary>
        static void CuiEventManager_WorkspaceRestore(object sender, EventArgs e)
        {
            // The global palette set is only touched when a ribbon exists; otherwise the restore
            // is ignored.
            if (RibbonExists())
            {
                OnRibbonPaletteSetLoaded(Autodesk.AutoCAD.Ribbon.RibbonServices.RibbonPaletteSet);
            }
        }

        static void RibbonPaletteSet_TabLoaded(object sender, EventArgs e)
        {
         
        }

        /// <summary>
        /// Detaches the handlers from every tab and then drops all per-tab data, so nothing kept
        /// for these tabs outlives the ribbon. A later load or workspace restore registers
        /// everything again.
        /// </summary>
        static void RibbonPaletteSet_Unloading(object sender, EventArgs e)
        {
            RibbonPaletteSet rpsSender = sender as RibbonPaletteSet;

            if (rpsSender != null)
            {
                foreach (RibbonTab tab in rpsSender.RibbonControl.Tabs)
                {
                    UnRegisterTabChangeEventHandlers(tab);
                }
                s_Tab2LocalData.Clear();
            }
        }

        /// <summary>
        /// Runs each time contextual tabs are about to be shown. Each displayed tab gets its
        /// handlers. Tabs reported by HideZeroSelectionTab are collected and removed only after the
        /// loop, so the displayed collection isn't changed while it is being enumerated.
        /// </summary>
        static void RibbonPaletteSet_ContextualTabDisplayed(object sender, ContextualTabEventArgs e)
        {
            Collection<RibbonTab> tabsRemoved = new Collection<RibbonTab>();
            foreach (RibbonTab tab in e.DisplayedTabs)
            {
                RegisterContextualTabChangeEventHandlers(tab);

                RibbonTab hiddenTab = HideZeroSelectionTab(tab);
                if (hiddenTab != null)
                {
                    tabsRemoved.Add(hiddenTab);
                }
            }
            foreach (RibbonTab tab in tabsRemoved)
            {
                e.DisplayedTabs.Remove(tab);
            }

            //Change the default Order of TabItems to make sure the TabItems with green themecolor first in order.
            Collection<RibbonTab> tabs = e.DisplayedTabs;
            // With fewer than two tabs there is nothing to reorder.
            if (tabs != null && tabs.Count >= 2)
            {
                Collection<RibbonTab> GreenTheme = new Collection<RibbonTab>();

                foreach (RibbonTab tab in tabs)
                {
                    if (tab.Theme == TabThemes.Green)
                    {
                        GreenTheme.Add(tab);
                    }
                }

                // Green tabs are moved to the front in their original relative order. For [A, G1,
                // B, G2], G1 goes to index 0 giving [G1, A, B, G2], then G2 goes to index 1 giving
                // [G1, G2, A, B].
                int iInsertAnchor = 0;

                foreach (RibbonTab tabGreenTheme in GreenTheme)
                {
                    tabs.Remove(tabGreenTheme);
                    tabs.Insert(iInsertAnchor, tabGreenTheme);
                    iInsertAnchor++;
                }
            }
        }

        static void Tab_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // When the displayed context tabs get refreshed (removals and additions), also need to refresh the tab to determine if it needs to be removed.
            RibbonTab tab = sender as RibbonTab;
            if (tab != null)
            {
                // Only a contextual tab that has just become visible is re-checked and retitled;
                // every other property change, and every non-contextual tab, is ignored.
                if (tab.IsContextualTab)
                {
                    if (e.PropertyName == "IsVisible")
                    {
                        if (tab.IsVisible)
                        {
                            HideZeroSelectionTab(tab);
                            UpdateRibbonTitle(tab);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Forwards activation of any registered tab to the shared activation logic, the same one
        /// used on palette load and on document activation.
        /// </summary>
        static void Tab_Activated(object sender, EventArgs e)
        {
            RibbonTab tab = sender as RibbonTab;
            if (tab != null)
            {
                OnTabActivated(tab);
            }
        }

        /// <summary>
        /// Each new document gets a CommandEnded handler so that saves can refresh the
        /// template-defaults button.
        /// </summary>
        static void Document_Created(object sender, DocumentCollectionEventArgs e)
        {
            Document document = e.Document;
            if (document != null)
            {
                document.CommandEnded += new CommandEventHandler(Document_CommandEnded);
            }
        }

        static void Document_ToBeDestroyed(object sender, DocumentCollectionEventArgs e)
        {
            Document document = e.Document;
            if (document != null)
            {
                // Removing works with a fresh delegate because delegates to the same static method
                // compare equal.
                document.CommandEnded -= new CommandEventHandler(Document_CommandEnded);
            }
        }


        static void Document_BecameCurrent(object sender, DocumentCollectionEventArgs e)
        {

        }

        /// <summary>
        /// Acts only for the document that is now active. Visible contextual tabs are refreshed
        /// only when something is selected. Data singletons and layout data are reloaded on every
        /// activation, so they reflect the newly active drawing.
        /// </summary>
        static void Document_Activated(object sender, DocumentCollectionEventArgs e)
        {
            Document document = e.Document;
            if (document != null)
            {
                if (document.IsActive)
                {
                    //Update contextual-tab when active document changed
                    if (getCurrentSelectionSet().Count > 0 && RibbonExists())
                    {
                        // Each visible contextual tab gets a new title and its activation logic,
                        // since tab content can depend on which document holds the selection.
                        foreach (RibbonTab tab in Autodesk.AutoCAD.Ribbon.RibbonServices.RibbonPaletteSet.RibbonControl.Tabs)
                        {
                            if (tab.IsContextualTab)
                            {
                                if (tab.IsVisible)
                                {
                                    UpdateRibbonTitle(tab);

                                    OnTabActivated(tab);
                                }
                            }
                        }
                    }
                    // Make sure calssData is instatiation in the first document of currentdomain.             
                    Autodesk.Civil.AeccUiMgd.Roadway.CorridorSectionEditorData.Instance();

                    // Reloads the shared drive data for the newly active document.
                    Autodesk.Civil.AeccUiMgd.DriveData.CurrentData.Reload();

                    // The four layout checks are independent, so more than one pressure layout tab
                    // can be reloaded in the same activation.
                    if (Autodesk.Civil.ApplicationServices.CivilApplication.ActiveDocument.IsPressurePlanLayoutByPathActive())
                    {
                        PressureLayoutReload("ID_ContextPressureNetworkPlanLayoutByPath");
                    }
                    if (Autodesk.Civil.ApplicationServices.CivilApplication.ActiveDocument.IsPressurePlanLayoutActive())
                    {
                        PressureLayoutReload("ID_ContextPressureNetworkPlanLayout");
                    }
                    if (Autodesk.Civil.ApplicationServices.CivilApplication.ActiveDocument.IsPressureProfileLayoutByPathActive())
                    {
                        PressureLayoutReload("ID_ContextPressureNetworkProfileLayoutByPath");
                    }
                    if (Autodesk.Civil.ApplicationServices.CivilApplication.ActiveDocument.IsPressureProfileLayoutActive())
                    {
                        PressureLayoutReload("ID_ContextPressureNetworkProfileLayout");
                    }

                    // Makes sure both transparent-command data singletons exist once a document is
                    // active.
                    Autodesk.Civil.AeccUiMgd.TrCmd.TransparentCmdDataSO.Instance();
                    Autodesk.Civil.AeccUiMgd.TrCmd.TransparentCmdDataPT.Instance();

                    // The newly active document may be a template or a drawing, so the button
                    // visibility is re-evaluated.
                    ShowReferenceTemplateSetDefaultsAccordCurrentDocument();
                }
            }
        }

        static void Document_CommandEnded(object sender, CommandEventArgs e)
        {
            // Case-insensitive substring match, so any command whose global name contains SAVE
            // counts, for example QSAVE and SAVEAS. A save can change the document's name and
            // extension, for instance to a template, so the button's visibility follows the new
            // name.
            if (e.GlobalCommandName.ToUpper().Contains("SAVE"))
            {
                //Show ReferenceTemplateSetDefaults
                ShowReferenceTemplateSetDefaultsAccordCurrentDocument();
            }
        }

        //According to whether current document is dwt or not, to show Reference Template Set Defaults
        static public bool ShowReferenceTemplateSetDefaultsAccordCurrentDocument()
        {
            // Without a document manager or a current document the button is hidden.
            if (Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager == null
            || Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.CurrentDocument == null)
                return ShowReferenceTemplateSetDefaults(false);

            bool bShow = false;
            // The extension is compared in lower case, so "Site.DWT" gives ".dwt" and shows the
            // button, while "Site.dwg" hides it.
            string sExt = Path.GetExtension(Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.CurrentDocument.Name).ToLower();
            if (sExt == ".dwt")            
                bShow = true;            

            return ShowReferenceTemplateSetDefaults(bShow);
        }

        /// <summary>
        /// Walks from the tab whose Id ends with ID_Civil3DManage to its style-management panel and
        /// then to the reference-template-set-defaults item, and sets that item's visibility.
        /// Returns false when there is no ribbon or any step finds nothing, and true only when the
        /// visibility was set.
        /// </summary>
        static public bool ShowReferenceTemplateSetDefaults(bool bShow)
        {
            if (RibbonExists())
            {
                // Tabs with a null Id are skipped here, and the suffix match is ordinal, so it is
                // case-sensitive.
                RibbonTab tab = Autodesk.AutoCAD.Ribbon.RibbonServices.RibbonPaletteSet.RibbonControl.Tabs.FirstOrDefault(i => ((i.Id != null) && i.Id.EndsWith("ID_Civil3DManage", StringComparison.Ordinal)));
                if (tab == null)
                {
                    return false;
                }
                RibbonPanel panel = tab.FindPanel("ID_PanelStyleManagement");
                if (panel == null)
                {
                    return false;
                }
                RibbonItem item = panel.FindItem("RBN_ReferenceTemplateSetDefaults");
                if (item == null)
                {
                    return false;
                }
                item.IsVisible = bShow;
            
                return true;
            }
            return false;
        }

        /// <summary>
        /// Retitles only the first tab whose Id ends with strTabId. The pressure layout data is
        /// reloaded even when no ribbon exists.
        /// </summary>
        static void PressureLayoutReload(string strTabId)
        {
            if (RibbonExists())
            {
                foreach (RibbonTab tab in Autodesk.AutoCAD.Ribbon.RibbonServices.RibbonPaletteSet.RibbonControl.Tabs)
                {
                    if (tab.Id.EndsWith(strTabId, StringComparison.Ordinal))
                    {
                        UpdateRibbonTitle(tab);
                        break;
                    }
                }
            }
            Autodesk.Civil.AeccUiMgd.PressurePipes.LayoutData.CurrentData.Reload();
        }

        /// <summary>
        /// While a pressure layout tab is shown, its title follows the layout data, such as a new
        /// network name.
        /// </summary>
        static void PressureLayoutPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (RibbonExists())
            {
                foreach (RibbonTab tab in Autodesk.AutoCAD.Ribbon.RibbonServices.RibbonPaletteSet.RibbonControl.Tabs)
                {
                    // Only the pressure layout tabs have a layout title.
                    if (tab.IsVisible && GetPressureLayoutTabTitle(tab).Length > 0)
                    {
                        UpdateRibbonTitle(tab);
                    }
                }
            }
        }

        /// <summary>
        /// Reacts only to the preview-panel flag. The value applied is read from the shared
        /// CommonProperties, not from the sender.
        /// </summary>
        static void Corridor_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("IsShowSectionEditPreviewPanel"))
            {
                if (!RibbonExists())
                    return;
                //Only when the palette is visible, set the visibility of the preview panel
                if (Autodesk.AutoCAD.Ribbon.RibbonServices.RibbonPaletteSet.Visible)
                {
                    RibbonControl ribbonControl = Autodesk.AutoCAD.Ribbon.RibbonServices.RibbonPaletteSet.RibbonControl;
                    RibbonTab tabContext = null;
                    foreach (RibbonTab tab in ribbonControl.Tabs)
                    {
                        if (tab.Id.EndsWith("ID_ContextCorrSectionEditor", StringComparison.Ordinal))
                        {
                            tabContext = tab;
                            break;
                        }
                    }

                    // If the section editor tab or its preview panel isn't present, the change is
                    // ignored.
                    if (tabContext != null)
                    {
                        RibbonPanel panelContext = tabContext.FindPanel("UID_PanelContextPreviewSubAssembly");
                        if (panelContext != null)
                        {
                            Autodesk.Civil.UIWindows.Data.CommonProperties commonProp = Autodesk.Civil.UIWindows.ApplicationServices.Application.UIBindings.CommonProperties;
                            panelContext.IsVisible = commonProp.IsShowSectionEditPreviewPanel;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Picks exactly one branch from an ordered else-if chain, so the first matching selection
        /// category wins. A label-only selection is handled before pipe parts, multiple ponds and
        /// multiple subassemblies, then pressure parts in one network, and last any other single
        /// object. Empty selections and a missing ribbon return before anything is changed.
        /// </summary>
        static void Selection_OnSelectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            try
            {
                Selection selection = sender as Selection;
                if (selection == null || selection.Count == 0 || !RibbonExists())
                {
                    return;
                }
                RibbonControl ribbonControl = Autodesk.AutoCAD.Ribbon.RibbonServices.RibbonPaletteSet.RibbonControl;
                // Starts as true, so every branch except the pressure one ends by hiding all four
                // pressure layout tabs.
                bool bUpdatePressureLayout = true;
                if (Civil.Windows.ContextRuleHelpers.ContainsOnlyLabels(selection))
                {
                    foreach (RibbonTab tab in ribbonControl.Tabs)
                    {
                        if (tab.Id.EndsWith("ID_ContextLabelsAllSelections", StringComparison.Ordinal))
                        {
                            OnLabelsContextTabActivated(tab);
                            UpdateRibbonTitle(tab);
                        }
                    }
                }
                else if (selection.ContainsOnly("Pipe", "Structure", "Interference", "ProfileViewPart"))
                {
                    foreach (RibbonTab ribbonTab in ribbonControl.Tabs)
                    {
                        if (ribbonTab.Id.EndsWith("ID_ContextPipeNetworkSelect", StringComparison.Ordinal))
                        {
                            //Only Update Title
                            UpdateRibbonTitle(ribbonTab);
                        }
                    }
                }
                else if (selection.Count > 1 && selection.ContainsOnly("Pond"))
                {
                    foreach (RibbonTab ribbonTab in ribbonControl.Tabs)
                    {
                        if (ribbonTab.Id.EndsWith("ID_ContextPond1SingleSelection", StringComparison.Ordinal))
                        {
                            //Only Update Title
                            UpdateRibbonTitle(ribbonTab);
                        }
                    }
                }
                else if (selection.Count > 1 && selection.ContainsOnly("Subassembly"))
                {
                    foreach (RibbonTab ribbonTab in ribbonControl.Tabs)
                    {
                        if (ribbonTab.Id.EndsWith("ID_ContextSubassemblyMacroSAInAssembly", StringComparison.Ordinal) ||
                               ribbonTab.Id.EndsWith("ID_ContextSubassemblyMacroSANotInAssembly", StringComparison.Ordinal) ||
                               ribbonTab.Id.EndsWith("ID_ContextSubassemblyPLINESAInAssembly", StringComparison.Ordinal) ||
                               ribbonTab.Id.EndsWith("ID_ContextSubassemblyPLINESANotInAssembly", StringComparison.Ordinal) ||
                               ribbonTab.Id.EndsWith("ID_ContextSubassemblyMultipleSAInOneAssembly", StringComparison.Ordinal) ||
                               ribbonTab.Id.EndsWith("ID_ContextSubassemblySelectMulti", StringComparison.Ordinal))
                        {
                            OnSubassemblyContextTabActivated(ribbonTab);
                        }
                    }
                }
                // Pressure Project
                else if (selection.ContainsOnly("PressurePipe", "PressureFitting", "PressureAppurtenance", "ProfileViewPressurePart", "Alignment", "Profile")
                    && Civil.Windows.ContextRuleHelpers.IsInSamePressureNetwork(selection, false))
                {
                    // The network shared by the current selection; the pressure layout data is
                    // pointed at it below.
                    ObjectId id = Civil.Windows.ContextRuleHelpers.FindCommonPressureNetwork(getCurrentSelectionSet());
                    // update stays true when no transaction manager exists, or when the network
                    // can't be opened, is empty, or has a pipe run. Only a non-empty network
                    // without a pipe run turns it false, which sends the selection to the plain
                    // selection-tab title update.
                    bool update = true;
                    if (Autodesk.Civil.Windows.ContextRuleHelpers.HasTransactionManager())
                    {
                        using (Civil.Windows.ContextRuleHelpers.RibbonTransaction tr = Civil.Windows.ContextRuleHelpers.StartRibbonTransaction())
                        {
                            Autodesk.Civil.DatabaseServices.PressurePipeNetwork pressurePipeNetwork
                               = tr.GetObject(id, OpenMode.ForRead) as Autodesk.Civil.DatabaseServices.PressurePipeNetwork;
                            update = pressurePipeNetwork == null || pressurePipeNetwork.IsEmpty
                                || pressurePipeNetwork.HasPipeRun;
                        }
                    }
                    // Plan parts, with or without alignments, open the plan-by-path layout for the
                    // network. Profile-view parts and profiles open the profile-by-path layout
                    // instead.
                    if (update && selection.ContainsOnly("PressurePipe", "PressureFitting", "PressureAppurtenance", "Alignment"))
                    {
                        Autodesk.Civil.AeccUiMgd.PressurePipes.LayoutData.CurrentData.NetworkId = id;
                        ShowPressurePlanLayoutByPathTab(true);
                    }
                    else if (update && selection.ContainsOnly("ProfileViewPressurePart", "Profile"))
                    {
                        Autodesk.Civil.AeccUiMgd.PressurePipes.LayoutData.CurrentData.NetworkId = id;
                        ShowPressureProfileLayoutByPathTab(true);
                    }
                    else
                    {
                        // this is network, but other case parts
                        foreach (RibbonTab ribbonTab in ribbonControl.Tabs)
                        {
                            if (ribbonTab.Id.EndsWith("ID_ContextPressureNetworkSelection", StringComparison.Ordinal))
                            {
                                UpdateRibbonTitle(ribbonTab);
                            }
                        }
                    }
                    // The layout tabs stay up only if the layout data now points at this network.
                    // After either by-path branch the ids match, so nothing is hidden. In the else
                    // branch the tabs are hidden unless the layout data already targeted this
                    // network.
                    bUpdatePressureLayout = !id.Equals(Autodesk.Civil.AeccUiMgd.PressurePipes.LayoutData.CurrentData.NetworkId);
                }
                else if (selection.Count == 1)
                {
                   // One object not matched by an earlier branch gets the single-selection
                   // handling.
                   SingleSelection_OnSelectionChanged(selection);
                }
                if (bUpdatePressureLayout)
                {
                    ShowPressurePlanLayoutTab(false);
                    ShowPressurePlanLayoutByPathTab(false);
                    ShowPressureProfileLayoutTab(false);
                    ShowPressureProfileLayoutByPathTab(false);
                }
            }
            catch (Autodesk.AutoCAD.Runtime.Exception)
            {
                // Avoids a crash when pressing CTRL-A and right-clicking to select 'Select Similar'
            }
        }

        /// <summary>
        /// Expects the caller to have confirmed that a ribbon exists. Alignments retitle every tab
        /// matching their kind, such as rail, centerline, offset, curb return or misc. Feature
        /// lines retitle the first visible contextual feature-line tab. Any other object retitles
        /// the active tab.
        /// </summary>
        static void SingleSelection_OnSelectionChanged(Selection selection)
        {
            RibbonControl ribbonControl = Autodesk.AutoCAD.Ribbon.RibbonServices.RibbonPaletteSet.RibbonControl;
            if (selection.ContainsOnly("Alignment"))
            {
                foreach (RibbonTab ribbonTab in ribbonControl.Tabs)
                {
                    if (((ribbonTab.Id.EndsWith("ID_ContextAlignmentSingleRail", StringComparison.Ordinal) ||
                            ribbonTab.Id.EndsWith("ID_ContextRailAlignmentSingleDataReference", StringComparison.Ordinal)) &&
                            Civil.Windows.ContextRuleHelpers.IsRailAlignment(selection)) ||

                            ((ribbonTab.Id.EndsWith("ID_ContextAlignmentSelectSingle", StringComparison.Ordinal) ||
                            ribbonTab.Id.EndsWith("ID_ContextAlignmentSingleDataReference", StringComparison.Ordinal)) &&
                            Civil.Windows.ContextRuleHelpers.IsCenterLineAlignment(selection)) ||

                            (ribbonTab.Id.EndsWith("ID_ContextAlignmentSingleOffset", StringComparison.Ordinal)
                            && Civil.Windows.ContextRuleHelpers.IsOffsetAlignment(selection)) ||

                            (ribbonTab.Id.EndsWith("ID_ContextAlignmentSingleCurbReturn", StringComparison.Ordinal)
                            && Civil.Windows.ContextRuleHelpers.IsCurbReturnAlignment(selection)) ||

                            (ribbonTab.Id.EndsWith("ID_ContextAlignmentSingleMisc", StringComparison.Ordinal)
                            && Civil.Windows.ContextRuleHelpers.IsMiscAlignment(selection)))
                    {
                        UpdateRibbonTitle(ribbonTab);
                    }
                }
            }
            else if (selection.ContainsOnly("FeatureLine", "AutoFeatureLine"))
            {
                foreach (RibbonTab ribbonTab in ribbonControl.Tabs)
                {
                    // The method stops after the first matching tab. Shared geometry and elevation
                    // panels are refreshed only if that tab is the active one.
                    if (ribbonTab.IsVisible && ribbonTab.IsContextualTab && ribbonTab.Id.EndsWith("ID_ContextFeatureLineSelectSingle", StringComparison.Ordinal))
                    {
                        if (ribbonTab.IsActive)
                        {
                            OnSharedEditGeometryPanelActivated(ribbonTab);

                            OnSharedEditElevationsPanelActivated(ribbonTab);
                        }
                        UpdateRibbonTitle(ribbonTab);
                        return;
                    }
                }
            }
            else
            {
                UpdateRibbonTitle(ribbonControl.ActiveTab);
            }
        }

        /// <summary>
        /// Adds a panel with a create-surface-from-point-cloud button to the given tab. The UID
        /// check makes this a one-time change, so repeated activations don't add duplicate panels.
        /// </summary>
        static void OnAcadPointCloudContextTabActivated(RibbonTab tab)
        {
            RibbonPanel panelContext = tab.Panels.FirstOrDefault(i => (i.UID == "ID_PanelContextPointCloudExCreateSurface"));
            if (panelContext != null)
            {
                return;
            }
            // The panel's UID matches its source Id, and that UID is what the check above looks
            // for on later calls.
            panelContext = new RibbonPanel()
            {
                Source = new RibbonPanelSource
                {
                    Title = "Civil3D",
                    Id = "ID_PanelContextPointCloudExCreateSurface",
                },
                UID = "ID_PanelContextPointCloudExCreateSurface"
            };
            // The button runs through AeccRibbonCommandHandler with CommandParameter as the
            // command to execute. Its images are bound to the theme manager's image sources rather
            // than assigned directly.
            RibbonCommandButton createSurface = new RibbonCommandButton()
            {
                UID = "UID_CREATESURFACEFROMPOINTCLOUD",
                Size = RibbonItemSize.Large,
                Orientation = System.Windows.Controls.Orientation.Vertical,
                Text = Resources.Resources.CREATE_SURFACE_FROM_POINTCLOUD_TEXT,
                CommandHandler = new AeccRibbonCommandHandler(),
                CommandParameter = "_AeccSurfaceFromPointCloud",
                ShowText = true,
                ToolTip = new RibbonToolTip()
                {
                    Title = Resources.Resources.CREATE_SURFACE_FROM_POINTCLOUD_TITLE,
                    Content = Resources.Resources.CREATE_SURFACE_FROM_POINTCLOUD_CONTENT,
                    Command = "CreateSurfaceFromPointCloud",
                    IsHelpEnabled = true,
                    HelpTopic = "CreateSurfaceFromPointCloud"
                },
                ImageBinding = new System.Windows.Data.Binding
                {
                    Source = Autodesk.Windows.Themes.ThemeManager.ImageSources,
                    Path = new PropertyPath("Images[res:///c3d.dll/$10/$CREATE_SURFACE_FROM_POINTCLOUD_16]")
                },
                LargeImageBinding = new System.Windows.Data.Binding
                {
                    Source = Autodesk.Windows.Themes.ThemeManager.ImageSources,
                    Path = new PropertyPath("Images[res:///c3d.dll/$10/$CREATE_SURFACE_FROM_POINTCLOUD_32]")
                }
            };
            // The button is placed in the panel source before the panel is attached to the tab.
            panelContext.Source.Items.Add(createSurface);
            tab.Panels.Add(panelContext);
        }

        /// <summary>
        /// Does nothing without an active editor. The first call stores the tab's current title in
        /// the shared sProjectionTabTitle. Afterwards the tab switches between the crossing-object
        /// title and that stored title, so the original is never lost. For example, "Projection" is
        /// stored, a crossing selection shows the crossing title, and clearing it restores
        /// "Projection".
        /// </summary>
        static void RefreshProfileProjectionTabTitle(RibbonTab tab)
        {
            if (Civil.Windows.ContextRuleHelpers.GetActiveEditor() == null) return;

            if (String.IsNullOrEmpty(sProjectionTabTitle))
                sProjectionTabTitle = tab.Title;

            tab.Title = IsProfileCrossingSelected() ?
                Resources.Resources.TAB_TITLE_CROSSING_OBJECT : sProjectionTabTitle;
        }
    }
}
