/*
 * Shows and hides Civil contextual ribbon tabs, switches panels and buttons on them, and builds
 * tab titles from the current selection. Most show methods check that the ribbon exists, find the
 * tab by an ordinal id-suffix match, call ShowContextualTab or HideContextualTab, and return
 * whether the tab was found. When showing, each of the four pressure layout methods switches off
 * any other active layout mode in the active document. It then sets its own flag and defers to
 * ShowPressureLayoutTab, which reloads layout data and ties PressureLayoutPropertyChanged to the
 * tab's visibility. Flags in per-tab local ribbon data keep handler registration and initial panel
 * setup to once per tab.
 */
#pragma warning disable CA1416
using System;
using System.ComponentModel;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.Civil.Windows;
using Autodesk.Windows;

namespace Autodesk.Civil.UIWindows;

public partial class RibbonServices
{
    /// <summary>
    /// Detaches the Activated and PropertyChanged handlers from the tab. A null tab is ignored.
    /// </summary>
    private static void UnRegisterTabChangeEventHandlers(RibbonTab tab)
    {
        if (tab != null)
        {
            tab.Activated -= Tab_Activated;
            tab.PropertyChanged -= Tab_PropertyChanged;
        }
    }

    /// <summary>
    /// Attaches the tab-change handlers at most once per tab. The TabChangeEventHandlersRegistered
    /// flag in the tab's local ribbon data is checked first and set after registering, so repeated
    /// calls, such as every ShowDriveTab(true), do not add the handlers again. A null tab is
    /// ignored.
    /// </summary>
    private static void RegisterContextualTabChangeEventHandlers(RibbonTab tab)
    {
        if (tab != null)
        {
            var localRibbonData = GetLocalRibbonData(tab);
            if (!localRibbonData.TabChangeEventHandlersRegistered)
            {
                RegisterTabChangeEventHandlers(tab);
                localRibbonData.TabChangeEventHandlersRegistered = true;
            }
        }
    }

    /// <summary>
    /// Shows or hides a Civil contextual tab by its unprefixed id and returns true when the tab was
    /// found and acted on. Unlike most methods here, it does not require the ribbon palette set to
    /// be visible.
    /// </summary>
    public static bool ShowTab(string strTabId, bool bShow)
    {
        var result = false;
        // When showing, ShowZeroSelectionTab gets the id first. If it returns true, nothing below
        // runs and the result stays false. When hiding, the && short-circuits, so
        // ShowZeroSelectionTab is never called.
        if (RibbonExists() && (!bShow || !ShowZeroSelectionTab(strTabId)))
        {
            // The two by-path layout ids are handed to their dedicated methods, which also switch
            // off the other pressure layout modes, and their result is returned as is. The plain
            // plan and profile layout ids are not routed here and go through the generic lookup
            // below.
            if (strTabId.EndsWith(
                    "ID_ContextPressureNetworkPlanLayoutByPath",
                    StringComparison.Ordinal))
            {
                return ShowPressurePlanLayoutByPathTab(bShow);
            }

            if (strTabId.EndsWith(
                    "ID_ContextPressureNetworkProfileLayoutByPath",
                    StringComparison.Ordinal))
            {
                return ShowPressureProfileLayoutByPathTab(bShow);
            }

            var ribbonControl = Autodesk.AutoCAD.Ribbon.RibbonServices.RibbonPaletteSet.RibbonControl;
            // Ribbon tabs are looked up under a prefixed id. For example, strTabId
            // "ID_ContextDrive" is searched as "CIVIL.ID_ContextDrive". Unlike the suffix scans
            // elsewhere in this class, this lookup goes through FindTab with the full prefixed id.
            var strSearchTabId = "CIVIL." + strTabId;
            var ribbonTab = ribbonControl.FindTab(strSearchTabId);
            if (ribbonTab != null)
            {
                if (bShow)
                {
                    ribbonControl.ShowContextualTab(ribbonTab, false, true);
                    // OnTabActivated runs right after the tab is shown, so the shared
                    // tab-activation step happens for tabs shown through this method. Hiding has
                    // no matching step.
                    OnTabActivated(ribbonTab);
                }
                else
                {
                    ribbonControl.HideContextualTab(ribbonTab);
                }

                // The result is true for both show and hide once the tab is found. A missing tab
                // leaves it false.
                result = true;
            }
        }

        return result;
    }

    /// <summary>
    /// Shows or hides the corridor section editor tab and keeps the Corridor_PropertyChanged
    /// subscription on CommonProperties in step with the request.
    /// </summary>
    public static bool ShowCorridorSectionEditorTab(bool bShow)
    {
        var result = false;
        Data.CommonProperties commonProperties =
            UIWindows.ApplicationServices.Application.UIBindings
                .CommonProperties;
        // Runs on every call, before the ribbon checks, so it happens even when the ribbon is
        // absent or its palette set is hidden.
        commonProperties.RegCorridorSectionEditorDataChanged();
        if (RibbonExists() && Autodesk.AutoCAD.Ribbon.RibbonServices.RibbonPaletteSet.Visible)
        {
            var ribbonControl = Autodesk.AutoCAD.Ribbon.RibbonServices.RibbonPaletteSet.RibbonControl;
            RibbonTab ribbonTab = null;
            // Takes the first tab whose id ends with the editor suffix. The ordinal comparison is
            // case-sensitive.
            foreach (RibbonTab tab in ribbonControl.Tabs)
            {
                if (tab.Id.EndsWith(
                        "ID_ContextCorrSectionEditor",
                        StringComparison.Ordinal))
                {
                    ribbonTab = tab;
                    break;
                }
            }

            if (ribbonTab != null)
            {
                // The parameter-editor flag is cleared whenever the tab is found, for hiding as
                // well as showing.
                UIWindows.ApplicationServices.Application.UIBindings
                        .CommonProperties.IsCorridorSectionParamEditorActive
                    = false;
                if (bShow)
                {
                    // The editor data is fetched before the tab is shown. Its IsShowPreviewPanel
                    // value decides below whether the preview panel appears.
                    var corridorSectionEditorData =
                        AeccUiMgd.Roadway.CorridorSectionEditorData.Instance();
                    ribbonControl.ShowContextualTab(ribbonTab, false, true);
                    OnTabActivated(ribbonTab);
                    var ribbonPanel =
                        ribbonTab.FindPanel("UID_PanelContextPreviewSubAssembly");
                    // A tab without the preview panel is still shown. Only the panel visibility
                    // step is skipped.
                    if (ribbonPanel != null)
                    {
                        ribbonPanel.IsVisible =
                            corridorSectionEditorData.IsShowPreviewPanel;
                    }

                    // Keyboard focus moves to the ribbon control only after a show, not after a
                    // hide.
                    ribbonControl.Focus();
                }
                else
                {
                    ribbonControl.HideContextualTab(ribbonTab);
                }

                result = true;
            }
        }

        // Subscribing and unsubscribing happen whether or not the tab was found. A show first
        // drops an earlier subscription, so two show calls in a row add the handler once.
        if (bShow)
        {
            commonProperties.PropertyChanged -=
                Corridor_PropertyChanged;
            commonProperties.PropertyChanged +=
                Corridor_PropertyChanged;
        }
        else
        {
            commonProperties.PropertyChanged -=
                Corridor_PropertyChanged;
        }

        return result;
    }

    /// <summary>
    /// Finds the drive contextual tab and the Civil 3D view tab in one pass over the tabs, stopping
    /// as soon as both are found. Showing registers the drive tab's change handlers once and shows
    /// it. Hiding hides it and runs the view tab's activation step.
    /// </summary>
    public static bool ShowDriveTab(bool bShow)
    {
        var result = false;
        if (RibbonExists() && Autodesk.AutoCAD.Ribbon.RibbonServices.RibbonPaletteSet.Visible)
        {
            var ribbonControl = Autodesk.AutoCAD.Ribbon.RibbonServices.RibbonPaletteSet.RibbonControl;
            RibbonTab ribbonTab = null;
            RibbonTab ribbonTab2 = null;
            foreach (RibbonTab tab in ribbonControl.Tabs)
            {
                if (tab.Id.EndsWith("ID_ContextDrive", StringComparison.Ordinal))
                {
                    ribbonTab = tab;
                }
                else if (
                    tab.Id.EndsWith("ID_Civil3DView", StringComparison.Ordinal))
                {
                    ribbonTab2 = tab;
                }

                if (ribbonTab != null && ribbonTab2 != null)
                {
                    break;
                }
            }

            // Unlike ShowTab, showing here does not call OnTabActivated. Instead, the tab-change
            // handlers are attached first, once per tab, before ShowContextualTab is called.
            if (bShow)
            {
                if (ribbonTab != null)
                {
                    RegisterContextualTabChangeEventHandlers(ribbonTab);
                    ribbonControl.ShowContextualTab(ribbonTab, false, true);
                }
            }
            else
            {
                // Hiding passes the view tab to OnViewTabActivated even when the drive tab was not
                // found, as long as the view tab exists.
                if (ribbonTab != null)
                {
                    ribbonControl.HideContextualTab(ribbonTab);
                }

                if (ribbonTab2 != null)
                {
                    OnViewTabActivated(ribbonTab2);
                }
            }

            // A missing view tab does not affect the result. A missing drive tab makes it false
            // for both show and hide.
            result = ribbonTab != null;
        }

        return result;
    }

    /// <summary>
    /// Shows or hides the pressure network plan layout tab and records the mode in the active
    /// document. When showing, each of the other three layout modes that is active is first
    /// switched off and its tab hidden. Hiding skips those steps and only clears this mode. The
    /// other three layout methods follow the same pattern for their own mode.
    /// </summary>
    public static bool ShowPressurePlanLayoutTab(bool bShow)
    {
        var result = true;
        if (bShow && Autodesk.Civil.ApplicationServices.CivilDocumentPressurePipesExtension
                .IsPressurePlanLayoutByPathActive(
                    Autodesk.Civil.ApplicationServices.CivilApplication.ActiveDocument))
        {
            Autodesk.Civil.ApplicationServices.CivilDocumentPressurePipesExtension
                .SetPressurePlanLayoutByPathActive(
                    Autodesk.Civil.ApplicationServices.CivilApplication.ActiveDocument, false);
            // Each hide assigns result, so a later hide replaces an earlier one. If both by-path
            // modes were active, only the profile-by-path hide decides result.
            // ShowPressureLayoutTab returns false when the tab is already hidden or the palette
            // set is not visible.
            result = ShowPressureLayoutTab(
                "ID_ContextPressureNetworkPlanLayoutByPath", false);
        }

        if (bShow && Autodesk.Civil.ApplicationServices.CivilDocumentPressurePipesExtension
                .IsPressureProfileLayoutActive(
                    Autodesk.Civil.ApplicationServices.CivilApplication.ActiveDocument))
        {
            Autodesk.Civil.ApplicationServices.CivilDocumentPressurePipesExtension
                .SetPressureProfileLayoutActive(
                    Autodesk.Civil.ApplicationServices.CivilApplication.ActiveDocument, false);
            result = ShowPressureLayoutTab(
                "ID_ContextPressureNetworkProfileLayout", false);
        }

        if (bShow && Autodesk.Civil.ApplicationServices.CivilDocumentPressurePipesExtension
                .IsPressureProfileLayoutByPathActive(
                    Autodesk.Civil.ApplicationServices.CivilApplication.ActiveDocument))
        {
            Autodesk.Civil.ApplicationServices.CivilDocumentPressurePipesExtension
                .SetPressureProfileLayoutByPathActive(
                    Autodesk.Civil.ApplicationServices.CivilApplication.ActiveDocument, false);
            result = ShowPressureLayoutTab(
                "ID_ContextPressureNetworkProfileLayoutByPath", false);
        }

        var doc = Autodesk.Civil.ApplicationServices.CivilApplication.ActiveDocument;
        // This mode's flag is set to bShow before its tab is touched. If result is false, the &&
        // skips ShowPressureLayoutTab, so the flag can be true while the tab stays hidden and the
        // method returns false. For a hide, result is still true, and the return is just the
        // hide's outcome.
        Autodesk.Civil.ApplicationServices.CivilDocumentPressurePipesExtension.SetPressurePlanLayoutActive(
            doc, bShow);
        return result
               && ShowPressureLayoutTab(
                   "ID_ContextPressureNetworkPlanLayout", bShow);
    }

    /// <summary>
    /// Same pattern as ShowPressurePlanLayoutTab, for the plan-by-path mode. When showing, the
    /// plan, profile and profile-by-path modes are switched off first if active. ShowTab routes ids
    /// ending in the plan-by-path suffix here.
    /// </summary>
    public static bool ShowPressurePlanLayoutByPathTab(bool bShow)
    {
        var result = true;
        if (bShow && Autodesk.Civil.ApplicationServices.CivilDocumentPressurePipesExtension
                .IsPressurePlanLayoutActive(
                    Autodesk.Civil.ApplicationServices.CivilApplication.ActiveDocument))
        {
            Autodesk.Civil.ApplicationServices.CivilDocumentPressurePipesExtension
                .SetPressurePlanLayoutActive(
                    Autodesk.Civil.ApplicationServices.CivilApplication.ActiveDocument, false);
            result = ShowPressureLayoutTab(
                "ID_ContextPressureNetworkPlanLayout", false);
        }

        if (bShow && Autodesk.Civil.ApplicationServices.CivilDocumentPressurePipesExtension
                .IsPressureProfileLayoutActive(
                    Autodesk.Civil.ApplicationServices.CivilApplication.ActiveDocument))
        {
            Autodesk.Civil.ApplicationServices.CivilDocumentPressurePipesExtension
                .SetPressureProfileLayoutActive(
                    Autodesk.Civil.ApplicationServices.CivilApplication.ActiveDocument, false);
            result = ShowPressureLayoutTab(
                "ID_ContextPressureNetworkProfileLayout", false);
        }

        if (bShow && Autodesk.Civil.ApplicationServices.CivilDocumentPressurePipesExtension
                .IsPressureProfileLayoutByPathActive(
                    Autodesk.Civil.ApplicationServices.CivilApplication.ActiveDocument))
        {
            Autodesk.Civil.ApplicationServices.CivilDocumentPressurePipesExtension
                .SetPressureProfileLayoutByPathActive(
                    Autodesk.Civil.ApplicationServices.CivilApplication.ActiveDocument, false);
            result = ShowPressureLayoutTab(
                "ID_ContextPressureNetworkProfileLayoutByPath", false);
        }

        var doc = Autodesk.Civil.ApplicationServices.CivilApplication.ActiveDocument;
        Autodesk.Civil.ApplicationServices.CivilDocumentPressurePipesExtension
            .SetPressurePlanLayoutByPathActive(doc, bShow);
        return result
               && ShowPressureLayoutTab(
                   "ID_ContextPressureNetworkPlanLayoutByPath", bShow);
    }

    /// <summary>
    /// Same pattern for the profile layout mode. When showing, the plan, plan-by-path and
    /// profile-by-path modes are switched off first if active. ShowTab does not route this id here;
    /// it goes through ShowTab's generic lookup instead.
    /// </summary>
    public static bool ShowPressureProfileLayoutTab(bool bShow)
    {
        var result = true;
        if (bShow && Autodesk.Civil.ApplicationServices.CivilDocumentPressurePipesExtension
                .IsPressurePlanLayoutActive(
                    Autodesk.Civil.ApplicationServices.CivilApplication.ActiveDocument))
        {
            Autodesk.Civil.ApplicationServices.CivilDocumentPressurePipesExtension
                .SetPressurePlanLayoutActive(
                    Autodesk.Civil.ApplicationServices.CivilApplication.ActiveDocument, false);
            result = ShowPressureLayoutTab(
                "ID_ContextPressureNetworkPlanLayout", false);
        }

        if (bShow && Autodesk.Civil.ApplicationServices.CivilDocumentPressurePipesExtension
                .IsPressurePlanLayoutByPathActive(
                    Autodesk.Civil.ApplicationServices.CivilApplication.ActiveDocument))
        {
            Autodesk.Civil.ApplicationServices.CivilDocumentPressurePipesExtension
                .SetPressurePlanLayoutByPathActive(
                    Autodesk.Civil.ApplicationServices.CivilApplication.ActiveDocument, false);
            result = ShowPressureLayoutTab(
                "ID_ContextPressureNetworkPlanLayoutByPath", false);
        }

        if (bShow && Autodesk.Civil.ApplicationServices.CivilDocumentPressurePipesExtension
                .IsPressureProfileLayoutByPathActive(
                    Autodesk.Civil.ApplicationServices.CivilApplication.ActiveDocument))
        {
            Autodesk.Civil.ApplicationServices.CivilDocumentPressurePipesExtension
                .SetPressureProfileLayoutByPathActive(
                    Autodesk.Civil.ApplicationServices.CivilApplication.ActiveDocument, false);
            result = ShowPressureLayoutTab(
                "ID_ContextPressureNetworkProfileLayoutByPath", false);
        }

        var doc = Autodesk.Civil.ApplicationServices.CivilApplication.ActiveDocument;
        Autodesk.Civil.ApplicationServices.CivilDocumentPressurePipesExtension
            .SetPressureProfileLayoutActive(doc, bShow);
        return result
               && ShowPressureLayoutTab(
                   "ID_ContextPressureNetworkProfileLayout", bShow);
    }

    /// <summary>
    /// Same pattern for the profile-by-path mode, which clears the plan, plan-by-path and profile
    /// modes when showing. ShowTab routes ids ending in the profile-by-path suffix here.
    /// </summary>
    public static bool ShowPressureProfileLayoutByPathTab(bool bShow)
    {
        var result = true;
        if (bShow && Autodesk.Civil.ApplicationServices.CivilDocumentPressurePipesExtension
                .IsPressurePlanLayoutActive(
                    Autodesk.Civil.ApplicationServices.CivilApplication.ActiveDocument))
        {
            Autodesk.Civil.ApplicationServices.CivilDocumentPressurePipesExtension
                .SetPressurePlanLayoutActive(
                    Autodesk.Civil.ApplicationServices.CivilApplication.ActiveDocument, false);
            result = ShowPressureLayoutTab(
                "ID_ContextPressureNetworkPlanLayout", false);
        }

        if (bShow && Autodesk.Civil.ApplicationServices.CivilDocumentPressurePipesExtension
                .IsPressurePlanLayoutByPathActive(
                    Autodesk.Civil.ApplicationServices.CivilApplication.ActiveDocument))
        {
            Autodesk.Civil.ApplicationServices.CivilDocumentPressurePipesExtension
                .SetPressurePlanLayoutByPathActive(
                    Autodesk.Civil.ApplicationServices.CivilApplication.ActiveDocument, false);
            result = ShowPressureLayoutTab(
                "ID_ContextPressureNetworkPlanLayoutByPath", false);
        }

        if (bShow && Autodesk.Civil.ApplicationServices.CivilDocumentPressurePipesExtension
                .IsPressureProfileLayoutActive(
                    Autodesk.Civil.ApplicationServices.CivilApplication.ActiveDocument))
        {
            Autodesk.Civil.ApplicationServices.CivilDocumentPressurePipesExtension
                .SetPressureProfileLayoutActive(
                    Autodesk.Civil.ApplicationServices.CivilApplication.ActiveDocument, false);
            result = ShowPressureLayoutTab(
                "ID_ContextPressureNetworkProfileLayout", false);
        }

        var doc = Autodesk.Civil.ApplicationServices.CivilApplication.ActiveDocument;
        Autodesk.Civil.ApplicationServices.CivilDocumentPressurePipesExtension
            .SetPressureProfileLayoutByPathActive(doc, bShow);
        // Example: showing with only the plan mode active first hides the plan tab. If that hide
        // returns true, this mode's flag is set, the profile-by-path tab is shown, and the return
        // is that show's result.
        return result
               && ShowPressureLayoutTab(
                   "ID_ContextPressureNetworkProfileLayoutByPath", bShow);
    }

    /// <summary>
    /// Shared show/hide step for the four pressure layout tabs; any other id returns false at once.
    /// Tabs are matched by suffix, which keeps the plain and by-path ids apart: a tab id ending in
    /// "PlanLayoutByPath" does not end with "PlanLayout".
    /// </summary>
    private static bool ShowPressureLayoutTab(string strTabId, bool bShow)
    {
        if (!strTabId.EndsWith(
                "ID_ContextPressureNetworkPlanLayout",
                StringComparison.Ordinal)
            && !strTabId.EndsWith(
                "ID_ContextPressureNetworkPlanLayoutByPath",
                StringComparison.Ordinal)
            && !strTabId.EndsWith(
                "ID_ContextPressureNetworkProfileLayout",
                StringComparison.Ordinal)
            && !strTabId.EndsWith(
                "ID_ContextPressureNetworkProfileLayoutByPath",
                StringComparison.Ordinal))
        {
            return false;
        }

        var result = false;
        // Requires the palette set to be visible. Otherwise the result is false and no
        // subscription changes.
        if (RibbonExists() && Autodesk.AutoCAD.Ribbon.RibbonServices.RibbonPaletteSet.Visible)
        {
            var ribbonControl = Autodesk.AutoCAD.Ribbon.RibbonServices.RibbonPaletteSet.RibbonControl;
            RibbonTab ribbonTab = null;
            foreach (RibbonTab tab in ribbonControl.Tabs)
            {
                if (tab.Id.EndsWith(strTabId, StringComparison.Ordinal))
                {
                    ribbonTab = tab;
                    break;
                }
            }

            // The step acts only when the tab's visibility differs from the request. Because of
            // this, repeated show or hide requests through this method do not add or remove the
            // handler a second time. A request that matches the current state returns false.
            if (ribbonTab != null && ribbonTab.IsVisible != bShow)
            {
                // The cast below requires CurrentData to be a LayoutData at run time. Any other
                // LayoutListData type makes it throw InvalidCastException.
                AeccUiMgd.PressurePipes.LayoutListData currentData =
                    AeccUiMgd.PressurePipes.LayoutData.CurrentData;
                if (bShow)
                {
                    // The title is set and the data reloaded before the tab is shown, so both are
                    // in place when it appears. For these ids, UpdateRibbonTitle takes its title
                    // from GetPressureLayoutTabTitle.
                    UpdateRibbonTitle(ribbonTab);
                    ((AeccUiMgd.PressurePipes.LayoutData)currentData).Reload();
                    ribbonControl.ShowContextualTab(ribbonTab, false, true);
                    // The handler is attached to the data object that is current at show time. The
                    // hide detaches it from whatever object is current at that later point.
                    currentData.PropertyChanged +=
                        PressureLayoutPropertyChanged;
                }
                else
                {
                    ribbonControl.HideContextualTab(ribbonTab);
                    currentData.PropertyChanged -=
                        PressureLayoutPropertyChanged;
                }

                result = true;
            }
        }

        return result;
    }

    /// <summary>
    /// Shows or hides the survey query tab and returns true when the tab is found. There is no
    /// activation step or handler change.
    /// </summary>
    public static bool ShowSurveyQueryTab(bool bShow)
    {
        var result = false;
        if (RibbonExists() && Autodesk.AutoCAD.Ribbon.RibbonServices.RibbonPaletteSet.Visible)
        {
            var ribbonControl = Autodesk.AutoCAD.Ribbon.RibbonServices.RibbonPaletteSet.RibbonControl;
            RibbonTab ribbonTab = null;
            foreach (RibbonTab tab in ribbonControl.Tabs)
            {
                if (tab.Id.EndsWith(
                        "ID_ContextSurveyQuery", StringComparison.Ordinal))
                {
                    ribbonTab = tab;
                    break;
                }
            }

            if (ribbonTab != null)
            {
                if (bShow)
                {
                    ribbonControl.ShowContextualTab(ribbonTab, false, true);
                }
                else
                {
                    ribbonControl.HideContextualTab(ribbonTab);
                }

                result = true;
            }
        }

        return result;
    }

    /// <summary>
    /// Hides whatever tab is currently active. It returns true whenever the ribbon exists, without
    /// checking the palette set's visibility or whether anything was hidden.
    /// </summary>
    public static bool HideActiveTab()
    {
        var result = false;
        if (RibbonExists())
        {
            var ribbonControl = Autodesk.AutoCAD.Ribbon.RibbonServices.RibbonPaletteSet.RibbonControl;
            ribbonControl.HideContextualTab(ribbonControl.ActiveTab);
            result = true;
        }

        return result;
    }

    /// <summary>
    /// Shows or hides the station-offset transparent command tab. The null check on Id in the
    /// lambda skips tabs without an id instead of calling EndsWith on null.
    /// </summary>
    public static bool ShowStationOffsetTab(bool bShow)
    {
        if (RibbonExists() && Autodesk.AutoCAD.Ribbon.RibbonServices.RibbonPaletteSet.Visible)
        {
            RibbonTab ribbonTab = Autodesk.AutoCAD.Ribbon.RibbonServices.RibbonPaletteSet.RibbonControl.Tabs
                .FirstOrDefault(
                    (RibbonTab i) =>
                        i.Id != null && i.Id.EndsWith(
                            "ID_Civil3DTransparentCommandStationOffset",
                            StringComparison.Ordinal));
            if (ribbonTab != null)
            {
                if (bShow)
                {
                    // The instance is fetched before the tab is shown, and the returned value is
                    // not kept.
                    AeccUiMgd.TrCmd.TransparentCmdDataSO.Instance();
                    // Tear-off of contextual panels is allowed each time the tab is shown. Hiding
                    // leaves the setting as it is.
                    ribbonTab.AllowTearOffContextualPanels = true;
                    Autodesk.AutoCAD.Ribbon.RibbonServices.RibbonPaletteSet.RibbonControl
                        .ShowContextualTab(ribbonTab, false, true);
                }
                else
                {
                    Autodesk.AutoCAD.Ribbon.RibbonServices.RibbonPaletteSet.RibbonControl
                        .HideContextualTab(ribbonTab);
                }

                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Same flow as ShowStationOffsetTab for the profile toolset transparent command tab, fetching
    /// the TransparentCmdDataPT instance before showing.
    /// </summary>
    public static bool ShowProfileToolsetTab(bool bShow)
    {
        if (RibbonExists() && Autodesk.AutoCAD.Ribbon.RibbonServices.RibbonPaletteSet.Visible)
        {
            RibbonTab ribbonTab = Autodesk.AutoCAD.Ribbon.RibbonServices.RibbonPaletteSet.RibbonControl.Tabs
                .FirstOrDefault(
                    (RibbonTab i) =>
                        i.Id != null && i.Id.EndsWith(
                            "ID_Civil3DTransparentCommandProfileToolset",
                            StringComparison.Ordinal));
            if (ribbonTab != null)
            {
                if (bShow)
                {
                    AeccUiMgd.TrCmd.TransparentCmdDataPT.Instance();
                    ribbonTab.AllowTearOffContextualPanels = true;
                    Autodesk.AutoCAD.Ribbon.RibbonServices.RibbonPaletteSet.RibbonControl
                        .ShowContextualTab(ribbonTab, false, true);
                }
                else
                {
                    Autodesk.AutoCAD.Ribbon.RibbonServices.RibbonPaletteSet.RibbonControl
                        .HideContextualTab(ribbonTab);
                }

                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Hides the edit-geometry and edit-elevations panels the first time a tab passes through here.
    /// It also hooks their visibility changes so the shared CommonProperties flags follow the
    /// panels afterwards. The Init flag in the tab's local ribbon data limits this to once per tab,
    /// so each handler is attached once. The Modify tab and the single feature line selection tab
    /// are left out. Init is set even when neither panel exists.
    /// </summary>
    private static void SetInitialTogglePanelDisplay(RibbonTab tab)
    {
        if (tab != null && !tab.Id.EndsWith(
                "ID_Civil3DModify", StringComparison.Ordinal)
            && !tab.Id.EndsWith(
                "ID_ContextFeatureLineSelectSingle", StringComparison.Ordinal))
        {
            var localRibbonData = GetLocalRibbonData(tab);
            if (!localRibbonData.Init)
            {
                Data.CommonProperties commonProperties =
                    UIWindows.ApplicationServices.Application.UIBindings
                        .CommonProperties;
                RibbonPanel ribbonPanel =
                    tab.FindPanel("ID_PanelContextSharedEditGeometry");
                if (ribbonPanel != null)
                {
                    // The flag is cleared and the panel hidden before the handler is attached, so
                    // this first hide does not go through the handler.
                    commonProperties.IsEditGeometryPanelVisible = false;
                    ribbonPanel.IsVisible = false;
                    ribbonPanel.PropertyChanged +=
                        VerifyEditGeometryPanelToggleState;
                }

                RibbonPanel ribbonPanel2 =
                    tab.FindPanel("ID_PanelContextSharedEditElevations");
                if (ribbonPanel2 != null)
                {
                    commonProperties.IsEditElevationsPanelVisible = false;
                    ribbonPanel2.IsVisible = false;
                    ribbonPanel2.PropertyChanged +=
                        VerifyEditElevationsPanelToggleState;
                }

                localRibbonData.Init = true;
            }
        }
    }

    /// <summary>
    /// Copies the edit-geometry panel's visibility into CommonProperties when a panel's IsVisible
    /// changes, for example when it is toggled later. Other property changes and senders that are
    /// not panels are ignored. The flag is written only when it differs from the panel.
    /// </summary>
    private static void VerifyEditGeometryPanelToggleState(
        object sender,
        PropertyChangedEventArgs e)
    {
        if (e.PropertyName == "IsVisible" && sender is RibbonPanel ribbonPanel)
        {
            Data.CommonProperties commonProperties =
                UIWindows.ApplicationServices.Application.UIBindings
                    .CommonProperties;
            var isVisible = ribbonPanel.IsVisible;
            if (isVisible
                != commonProperties.IsEditGeometryPanelVisible)
            {
                commonProperties.IsEditGeometryPanelVisible = isVisible;
            }
        }
    }

    /// <summary>
    /// Same as the edit-geometry handler, for the edit-elevations panel and its CommonProperties
    /// flag.
    /// </summary>
    private static void VerifyEditElevationsPanelToggleState(
        object sender,
        PropertyChangedEventArgs e)
    {
        if (e.PropertyName == "IsVisible" && sender is RibbonPanel ribbonPanel)
        {
            Data.CommonProperties commonProperties =
                UIWindows.ApplicationServices.Application.UIBindings
                    .CommonProperties;
            var isVisible = ribbonPanel.IsVisible;
            if (isVisible
                != commonProperties.IsEditElevationsPanelVisible)
            {
                commonProperties.IsEditElevationsPanelVisible = isVisible;
            }
        }
    }

    /// <summary>
    /// Looks the panel up on the active tab only. Returns false when the ribbon does not exist or
    /// the panel is not on that tab.
    /// </summary>
    public static bool IsTogglePanelVisible(string panelId)
    {
        var result = false;
        if (RibbonExists())
        {
            RibbonPanel ribbonPanel =
                Autodesk.AutoCAD.Ribbon.RibbonServices.RibbonPaletteSet.RibbonControl.ActiveTab
                    .FindPanel(panelId);
            if (ribbonPanel != null)
            {
                result = ribbonPanel.IsVisible;
            }
        }

        return result;
    }

    /// <summary>
    /// Works on the active tab. Returns true only when the panel was found and its visibility
    /// actually changed; asking for the current state returns false.
    /// </summary>
    public static bool SetTogglePanelVisible(string panelId, bool bVisible)
    {
        var result = false;
        if (RibbonExists())
        {
            RibbonPanel ribbonPanel =
                Autodesk.AutoCAD.Ribbon.RibbonServices.RibbonPaletteSet.RibbonControl.ActiveTab
                    .FindPanel(panelId);
            if (ribbonPanel != null && ribbonPanel.IsVisible != bVisible)
            {
                ribbonPanel.IsVisible = bVisible;
                result = true;
            }
        }

        return result;
    }

    /// <summary>
    /// Tab-specific overload with no ribbon check. A null tab or missing panel returns false, and
    /// true means the visibility changed.
    /// </summary>
    public static bool SetTogglePanelVisible(
        RibbonTab tab,
        string panelId,
        bool bVisible)
    {
        if (tab == null)
        {
            return false;
        }

        var ribbonPanel = tab.FindPanel(panelId);
        if (ribbonPanel != null && ribbonPanel.IsVisible != bVisible)
        {
            ribbonPanel.IsVisible = bVisible;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Same contract as the tab overload of SetTogglePanelVisible, applied to the panel's
    /// IsEnabled.
    /// </summary>
    public static bool SetTogglePanelEnable(RibbonTab tab, string panelId,
        bool bEnable)
    {
        if (tab == null)
        {
            return false;
        }

        var ribbonPanel = tab.FindPanel(panelId);
        if (ribbonPanel != null && ribbonPanel.IsEnabled != bEnable)
        {
            ribbonPanel.IsEnabled = bEnable;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Changes one button on a panel of the given tab. A null tab, a missing panel or a missing
    /// button returns false.
    /// </summary>
    public static bool SetTogglePanelButtonEnable(
        RibbonTab tab,
        string panelId,
        string buttonId,
        bool bEnable)
    {
        if (tab == null)
        {
            return false;
        }

        var ribbonPanel = tab.FindPanel(panelId);
        // Disabling is skipped when the panel is already disabled; enabling always reaches the
        // button. The result is true only when the button itself changed.
        if (ribbonPanel != null && (bEnable || ribbonPanel.IsEnabled))
        {
            var ribbonItem = ribbonPanel.FindItem(buttonId);
            if (ribbonItem != null && ribbonItem.IsEnabled != bEnable)
            {
                ribbonItem.IsEnabled = bEnable;
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Scans every row of the id-to-title table. GetUpperBound(0) is the last row index, so the
    /// &lt;= bound includes it. Column 0 holds id suffixes, and the first row whose suffix ends the
    /// id gives true. Only suffix matches count here, while UpdateRibbonTitle also falls back to
    /// Contains.
    /// </summary>
    private static bool IsC3DTabThatNeedsTitleUpdate(string strTabId)
    {
        var result = false;
        for (int i = 0;
             i <= kTabIdName2LocaleName.GetUpperBound(0);
             ++i)
        {
            if (strTabId.EndsWith(
                    kTabIdName2LocaleName[i, 0], StringComparison.Ordinal))
            {
                result = true;
                break;
            }
        }

        return result;
    }

    /// <summary>
    /// Picks a title from the first matching branch of the id checks, which are mostly ordinal
    /// suffix matches. The title is written to the tab only when it is non-empty, so a tab that
    /// matches nothing keeps its current title.
    /// </summary>
    private static void UpdateRibbonTitle(RibbonTab tab)
    {
        var processRibbonTitle = "";
        if (tab.Id.EndsWith(
                "ID_ContextLabelsAllSelections", StringComparison.Ordinal))
        {
            processRibbonTitle = Resources.Resources.TAB_TITLE_LABELS;
            var pszLabelDescription = "";
            Autodesk.Civil.DatabaseServices.LabelType type = 0;
            var bSameType = true;
            var bSelectedTypesCubic = true;
            var bSelectedTypesPointCloud = true;
            // The description is appended only when IsLabelSelection returns true and reports that
            // the selected labels share one type. Otherwise the title is the base labels title
            // alone.
            if (IsLabelSelection(
                    ref bSameType, ref bSelectedTypesPointCloud,
                    ref bSelectedTypesCubic,
                    ref type, ref pszLabelDescription) && bSameType)
            {
                // Ensures one space before the dash whether or not the base title ends with one.
                // For example, a base of "Labels" and a base of "Labels " both become "Labels - "
                // followed by the description.
                if (!processRibbonTitle.EndsWith(
                        " ", StringComparison.Ordinal))
                {
                    processRibbonTitle += " ";
                }

                processRibbonTitle += "- ";
                processRibbonTitle += pszLabelDescription;
            }
        }
        else if (tab.Id.EndsWith(
                     "ID_ContextProfileViewSelectSingle",
                     StringComparison.Ordinal)
                 && IsBandLabelInSelectionSet())
        {
            processRibbonTitle = GetProfileViewTabTitle();
        }
        else if (tab.Id.EndsWith(
                     "ID_ContextSectionViewSelectSingle",
                     StringComparison.Ordinal)
                 && IsBandLabelInSelectionSet())
        {
            processRibbonTitle = GetSectionViewTabTitle();
        }
        else if (tab.Id.EndsWith(
                     "ID_ContextPipeNetworkSelect",
                     StringComparison.Ordinal)
                 || tab.Id.EndsWith(
                     "ID_ContextDataRefPipeNetworkSelect",
                     StringComparison.Ordinal))
        {
            processRibbonTitle = GetPipeNetworksTabTitle();
        }
        else if (tab.Id.EndsWith(
                     "ID_ContextSampleLineInSameSLGSelectMulti",
                     StringComparison.Ordinal))
        {
            processRibbonTitle = GetSampleLineGroupTabTitle();
        }
        else if (tab.Id.EndsWith(
                     "ID_ContextIntersectionSelectSingle_TAG_CORRIDOR",
                     StringComparison.Ordinal)
                 && !IsOneIxInSelectionSet())
        {
            processRibbonTitle = GetIntersectionTabTitle();
        }
        else if (tab.Id.EndsWith(
                     "ID_ContextAssemblySelectWithSubassemblies",
                     StringComparison.Ordinal))
        {
            processRibbonTitle = GetAssemblyTabTitle();
        }
        else if (tab.Id.EndsWith(
                     "ID_ContextCogoPointSelectSingle",
                     StringComparison.Ordinal)
                 || tab.Id.EndsWith(
                     "ID_ContextSurveyPointSelectSingle",
                     StringComparison.Ordinal))
        {
            processRibbonTitle = GetPointTabTitle();
        }
        else if (tab.Id.EndsWith(
                     "ID_ContextPointCloudSelectSingle",
                     StringComparison.Ordinal))
        {
            processRibbonTitle = GetPointCloudTabTitle();
        }
        else if (tab.Id.EndsWith(
                     "ID_ContextPressureNetworkPlanLayout",
                     StringComparison.Ordinal)
                 || tab.Id.EndsWith(
                     "ID_ContextPressureNetworkPlanLayoutByPath",
                     StringComparison.Ordinal)
                 || tab.Id.EndsWith(
                     "ID_ContextPressureNetworkProfileLayout",
                     StringComparison.Ordinal)
                 || tab.Id.EndsWith(
                     "ID_ContextPressureNetworkProfileLayoutByPath",
                     StringComparison.Ordinal))
        {
            processRibbonTitle = GetPressureLayoutTabTitle(tab);
        }
        else if (tab.Id.EndsWith(
                     "ID_ContextPressureNetworkSelection",
                     StringComparison.Ordinal)
                 || tab.Id.EndsWith(
                     "ID_ContextPressureNetworkSelectionRef",
                     StringComparison.Ordinal))
        {
            processRibbonTitle = GetPressureNetworksTabTitle();
        }
        else if (tab.Id.EndsWith(
                     "ID_ContextAlignmentSingleCurbReturn",
                     StringComparison.Ordinal))
        {
            processRibbonTitle = GetCurbReturnAlignmentTabTitle();
        }
        else if (tab.Id.Contains("ID_ContextAlignmentSingleDataReference"))
        {
            // Contains is used rather than EndsWith here, so ids with further text after this name
            // also match.
            processRibbonTitle = GetDrefAlignmentTabTitle();
        }
        else
        {
            // This fallback also catches tabs that matched an earlier id but failed its extra
            // selection test. Examples are a profile view tab with no band label, or an
            // intersection tab when IsOneIxInSelectionSet is true. Table rows are tried as suffix
            // matches first, and the Contains pass below runs only if none matched.
            for (int i = 0;
                 i <= kTabIdName2LocaleName.GetUpperBound(0);
                 ++i)
            {
                if (tab.Id.EndsWith(
                        kTabIdName2LocaleName[i, 0], StringComparison.Ordinal))
                {
                    processRibbonTitle = kTabIdName2LocaleName[i, 1];
                    break;
                }
            }

            if (processRibbonTitle.Length == 0)
            {
                for (int j = 0;
                     j <= kTabIdName2LocaleName.GetUpperBound(0);
                     ++j)
                {
                    // Looser second pass. An id with extra text after a table key, which the
                    // suffix pass misses, matches here, and the first such row wins.
                    if (tab.Id.Contains(kTabIdName2LocaleName[j, 0]))
                    {
                        processRibbonTitle = kTabIdName2LocaleName[j, 1];
                        break;
                    }
                }
            }

            if (processRibbonTitle.Length > 0)
            {
                // The entity name is appended only when exactly one object is in the pickfirst
                // selection and a transaction manager exists. With zero or several objects
                // selected, the table title stands alone.
                ObjectIdCollection currentSelectionSet = getCurrentSelectionSet();
                if (currentSelectionSet.Count == 1
                    && ContextRuleHelpers.HasTransactionManager())
                {
                    using ContextRuleHelpers.RibbonTransaction ribbonTransaction =
                        ContextRuleHelpers.StartRibbonTransaction();
                    // The using declaration disposes the transaction at the end of this if block.
                    // Only Civil Entity objects get a name; any other object leaves the title as
                    // it is, untrimmed.
                    if (ribbonTransaction.GetObject(
                            currentSelectionSet[0], OpenMode.ForRead, true) is
                        Autodesk.Civil.DatabaseServices.Entity entity)
                    {
                        // Trim removes spaces around the table title before ": " is added. For
                        // example, a title "Alignment " with entity name "A1" becomes "Alignment:
                        // A1". An empty entity name leaves just the trimmed title.
                        processRibbonTitle = processRibbonTitle.Trim();
                        var entityName = GetEntityName(entity);
                        if (entityName.Length > 0)
                        {
                            processRibbonTitle =
                                processRibbonTitle + ": " + entityName;
                        }
                    }
                }
            }
        }

        if (processRibbonTitle.Length > 0)
        {
            tab.Title = processRibbonTitle;
        }
    }

    /// <summary>
    /// Returns the editor's implied (pickfirst) selection as a new collection on each call. The
    /// collection is empty when there is no active editor or when SelectImplied does not return OK.
    /// </summary>
    public static ObjectIdCollection getCurrentSelectionSet()
    {
        var objectIdCollection = new ObjectIdCollection();
        if (ContextRuleHelpers.HasActiveEditor())
        {
            PromptSelectionResult promptSelectionResult = Windows
                .ContextRuleHelpers.GetActiveEditor().SelectImplied();
            if (promptSelectionResult.Status == PromptStatus.OK)
            {
                foreach (ObjectId value in
                         promptSelectionResult.Value.GetObjectIds())
                {
                    objectIdCollection.Add(value);
                }
            }
        }

        return objectIdCollection;
    }
}
#pragma warning restore CA1416
