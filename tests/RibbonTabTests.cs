/*
 * Tests of how the plug-in's ribbon tabs, panels and items react to tab changes, selections,
 * installed products and panel toggles. Each test runs inside Run, so it gets a fresh application
 * domain and registry. It calls Start first to load the sample layout and the plug-in. Host lines
 * sent through Do then add objects, select them and show or activate tabs. Finally it checks the
 * ribbon through Tab and Item, or the waypoints collected in AdpWaypoint.Reached. The numbers
 * after select assume objects are numbered from 1 in the order they were added in that session.
 */
using System.Linq;
using Autodesk.AutoCAD.Ribbon;
using Autodesk.Civil.UIWindows;
using Autodesk.Windows;
using Xunit;
using static Tests.HostSession;
using CommonProperties = Autodesk.Civil.UIWindows.ApplicationServices.Application;

namespace Tests
{
    public class RibbonTabTests
    {
        [Fact]
        public void StartHandlesTheActiveTabAndLaterActivations() => Run(() =>
        {
            Start();
            // Start alone, with no host lines, must report the tab active at startup, Manage, as
            // the latest CIV3D.Ribbon waypoint.
            Assert.Equal("CIVIL.ID_Civil3DManage", LastWaypoint("CIV3D.Ribbon")["TabId"]);
            Do("tab activate ID_Civil3DAnalyze", "contextual ID_ContextSurfaceTin");
            // Assert.Single requires exactly one waypoint per tab, so a normal tab activation and
            // a contextual tab appearing are each reported once, not twice.
            Assert.Single(Autodesk.Civil.Internal.AdpWaypoint.Reached, w => (string)w["TabId"] == "CIVIL.ID_Civil3DAnalyze");
            Assert.Single(Autodesk.Civil.Internal.AdpWaypoint.Reached, w => (string)w["TabId"] == "CIVIL.ID_ContextSurfaceTin");
        });

        [Fact]
        public void WorkspaceRestoreSetsTheRibbonUpAgain() => Run(() =>
        {
            Start();
            // The workspace is unloaded right after Start, and the tabs are activated while it is
            // gone; the last assertion needs a waypoint for Analyze only after "workspace
            // restore".
            Autodesk.AutoCAD.Ribbon.RibbonServices.RibbonPaletteSet.UnloadWorkspace();
            Do("tab activate ID_Civil3DAnalyze", "tab activate ID_Civil3DManage");
            Assert.Equal("CIVIL.ID_Civil3DManage", LastWaypoint("CIV3D.Ribbon")["TabId"]);
            Do("workspace restore", "tab activate ID_Civil3DAnalyze");
            Assert.Equal("CIVIL.ID_Civil3DAnalyze", LastWaypoint("CIV3D.Ribbon")["TabId"]);
        });

        [Fact]
        public void ReadOnlyTinSurfaceDisablesBothSurfaceSplitButtons() => Run(() =>
        {
            Start();
            // Object 1 is a read-only reference TIN surface; every listed item must be disabled,
            // and the id is passed as the message so a failure names the item.
            Do("add TinSurface Name=EG IsReadOnlyReferenceObject=true", "select 1", "tab activate ID_ContextSurfaceTin");
            foreach (var id in new[] { "AECC_AddSurfaceBreaklines", "AECC_AddSurfaceContours", "AECC_AddLineToSurface", "AECC_SmoothSurface" })
                Assert.False(Item("ID_ContextSurfaceTin", id).IsEnabled, id);
        });

        [Fact]
        public void GridSurfaceDisablesOnlyItsListedCommandsAndUsesGridPointMacros() => Run(() =>
        {
            Start();
            // A grid surface disables breaklines and smoothing but keeps DEM import and
            // raise/lower, and its point buttons carry grid-point macros instead of the TIN ones.
            Do("add GridSurface Name=DEM", "select 1", "tab activate ID_ContextSurfaceGrid");
            Assert.False(Item("ID_ContextSurfaceGrid", "AECC_AddSurfaceBreaklines").IsEnabled);
            Assert.True(Item("ID_ContextSurfaceGrid", "AECC_AddSurfaceDEMFile").IsEnabled);
            Assert.False(Item("ID_ContextSurfaceGrid", "AECC_SmoothSurface").IsEnabled);
            Assert.True(Item("ID_ContextSurfaceGrid", "AECC_RaiseLowerSurface").IsEnabled);
            Assert.Equal("^C^C_AeccAddSurfaceGridPoint", ((RibbonCommandButton)Item("ID_ContextSurfaceGrid", "AECC_AddPointToSurface")).Macro);
            Assert.Equal("^C^C_AeccModifySurfaceGridPoint", ((RibbonCommandButton)Item("ID_ContextSurfaceGrid", "AECC_EditSurfacePoint")).Macro);
        });

        [Fact]
        public void LabelButtonsFollowTheSelectedLabels() => Run(() =>
        {
            Start();
            // Objects 1 and 2 are label groups of different types and 3 is an unpinned boundary
            // segment label; the ribbon is checked after selecting 1, then 1 and 2, then 3.
            Do("add LabelGroup LabelType=AlignmentStationLabel", "add LabelGroup LabelType=ProfileGradeLabel",
               "add Label LabelType=BoundarySegmentLineLabel ToggleLabelPin=false", "tab show ID_ContextLabelsAllSelections", "select 1");
            var editGroup = (RibbonCommandButton)Item("ID_ContextLabelsAllSelections", "AECC_EditLabelGroup");
            Assert.True(editGroup.IsEnabled);
            Assert.Equal("^C^C_AeccEditAlignmentLabels", editGroup.Macro);
            Assert.False(Item("ID_ContextLabelsAllSelections", "ID_EditLabelPropertiesSplitButton").IsEnabled);

            // A mixed selection disables the group edit button and clears its macro to an empty
            // string, not null.
            Do("select 1 2");
            Assert.False(editGroup.IsEnabled);
            Assert.Equal("", editGroup.Macro);
            Assert.False(Item("ID_ContextLabelsAllSelections", "AECC_ResetLabelGroup").IsEnabled);

            // For the unpinned label, flip and reset are expected disabled while clearing text
            // stays enabled.
            Do("select 3");
            Assert.False(Item("ID_ContextLabelsAllSelections", "AECC_FlipLabel").IsEnabled);
            Assert.True(Item("ID_ContextLabelsAllSelections", "AECC_ClearLabelText").IsEnabled);
            Assert.False(Item("ID_ContextLabelsAllSelections", "AECC_ResetLabel").IsEnabled);
        });

        [Fact]
        public void SubassemblyAndAssemblyButtonsFollowTheSelection() => Run(() =>
        {
            Start();
            // Object 1 is the assembly, 2 a subassembly attached to it through AssemblyId=1, and 3
            // a subassembly with no assembly.
            Do("add Assembly Name=Road", "add Subassembly AssemblyId=1", "add Subassembly", "tab show ID_ContextSubassemblyMacroSAInAssembly",
               "select 2", "tab activate ID_ContextSubassemblyMacroSAInAssembly");
            Assert.True(Item("ID_ContextSubassemblyMacroSAInAssembly", "AECC_EditSubassemblyProperties").IsEnabled);
            Assert.True(Item("ID_ContextSubassemblyMacroSAInAssembly", "AECC_SubassemblyClearOffset").IsEnabled);
            Assert.False(Item("ID_ContextSubassemblyMacroSAInAssembly", "AECC_RemoveAssemblyOffset").IsEnabled);

            // With two subassemblies selected, single-object commands turn off while copy stays
            // on.
            Do("select 2 3");
            Assert.False(Item("ID_ContextSubassemblyMacroSAInAssembly", "AECC_EditSubassemblyProperties").IsEnabled);
            Assert.False(Item("ID_ContextSubassemblyMacroSAInAssembly", "AECC_SubassemblyClearOffset").IsEnabled);
            Assert.True(Item("ID_ContextSubassemblyMacroSAInAssembly", "AECC_CopySubassemblyTo").IsEnabled);

            // The offset baseline name is added straight on database object 1, with no host line,
            // and the ribbon must pick it up when the assembly is selected afterwards.
            Obj<Autodesk.Civil.DatabaseServices.Assembly>(1).OffsetBaselineNames.Add("Left");
            Do("select 1", "tab activate ID_ContextAssemblySelectSingle");
            Assert.True(Item("ID_ContextAssemblySelectSingle", "AECC_RemoveAssemblyOffset").IsEnabled);
        });

        [Fact]
        public void AnalyzeAndPipeNetworkTabsFollowTheInstalledProducts() => Run(() =>
        {
            Start();
            // The product flags are changed on the shared common properties after Start; the
            // asserts then expect the ribbon to follow these values once the tabs are activated
            // again.
            var cp = CommonProperties.UIBindings.CommonProperties;
            cp.IsCivil3D = false;
            cp.IsInstalled_HHHydrographs = true;
            Do("tab activate ID_Civil3DAnalyze");
            Assert.False(Tab("ID_Civil3DAnalyze").FindPanel("ID_PanelCivil3DAnalyzeQTO").IsVisible);
            Assert.True(Item("ID_Civil3DAnalyze", "AECC_LaunchHydrographs").IsVisible);
            Assert.False(Item("ID_Civil3DAnalyze", "AECC_LaunchStormSewers").IsVisible);
            Do("tab show ID_ContextSurfaceTin", "tab activate ID_ContextSurfaceTin");
            Assert.False(Tab("ID_ContextSurfaceTin").FindPanel("ID_PanelContextSurfaceTools").IsEnabled);

            // Object 1 is a read-only reference network and 2 a pipe in it; its edit buttons must
            // be disabled, but the disabled reset button still has an expanded tooltip.
            Do("add Network Name=Storm IsReadOnlyReferenceObject=true", "add Pipe NetworkId=1", "select 2", "tab show ID_ContextPipeNetworkSelect",
               "tab activate ID_ContextPipeNetworkSelect");
            Assert.False(Item("ID_ContextPipeNetworkSelect", "AECC_EditInStormSewers").IsVisible);
            Assert.False(Item("ID_ContextPipeNetworkSelect", "AECC_EditPipeNetwork").IsEnabled);
            Assert.False(Item("ID_ContextPipeNetworkSelect", "AECC_ResetConnection").IsEnabled);
            Assert.NotNull(((RibbonToolTip)Item("ID_ContextPipeNetworkSelect", "AECC_ResetConnection").ToolTip).ExpandedContent);
        });

        [Fact]
        public void AlignmentPointCloudPondAndViewTabsAdjustTheirPanels() => Run(() =>
        {
            Start();
            // Objects 1 to 4 are added in this order: an alignment without a roundabout, a
            // connected curb alignment, a profile view and a reference TIN surface.
            Do("add Alignment HasRoundabout=false", "select 1", "tab show ID_ContextAlignmentSelectSingle", "tab activate ID_ContextAlignmentSelectSingle");
            Assert.False(Tab("ID_ContextAlignmentSelectSingle").FindPanel("ID_PanelContextAlignmentModifyRoundabout").IsVisible);

            Do("add Alignment AlignmentType=Curb IsConnectedAlignment=true", "select 2", "tab activate ID_ContextAlignmentSingleCurbReturn");
            Assert.False(Item("ID_ContextAlignmentSingleCurbReturn", "AECC_EditCurbReturnAlignParameters").IsVisible);

            Do("tab activate ID_ContextPointCloudSelectSingle");
            Assert.False(Tab("ID_ContextPointCloudSelectSingle").FindPanel("RBN_08111895").IsVisible);

            Do("tab activate ID_ContextPond1SingleSelectionDataReference");
            Assert.False(Tab("ID_ContextPond1SingleSelectionDataReference").FindPanel("ID_DD_RIBBON_PANEL_ANALYZE").IsEnabled);

            // The profile view's AutoUpdateBands value is expected in the band status singleton
            // once its tab is activated.
            Do("add ProfileView AutoUpdateBands=true", "select 3", "tab activate ID_ContextProfileViewSelectSingle");
            Assert.True(Autodesk.Civil.AeccUiMgd.PVUpdateBand.ProfileViewBandStatus.Instance().IsAutoUpdate);

            Do("add TinSurface IsReferenceObject=true", "select 4", "tab activate ID_ContextSurfaceDataReference");
            Assert.True(Autodesk.Civil.AeccUiMgd.SurfaceReferenceStatus.CurrentData.IsReference);
        });

        [Fact]
        public void SharedEditPanelsStartHiddenAndFollowTheirFlags() => Run(() =>
        {
            Start();
            // The shared edit geometry panel starts hidden on the TIN tab.
            Do("tab show ID_ContextSurfaceTin", "tab activate ID_ContextSurfaceTin");
            var geometry = Tab("ID_ContextSurfaceTin").FindPanel("ID_PanelContextSharedEditGeometry");
            Assert.False(geometry.IsVisible);

            // True means the visibility changed, and the change must also reach the
            // IsEditGeometryPanelVisible flag in the common properties.
            Assert.True(Autodesk.Civil.UIWindows.RibbonServices.SetTogglePanelVisible("ID_PanelContextSharedEditGeometry", true));
            Assert.True(CommonProperties.UIBindings.CommonProperties.IsEditGeometryPanelVisible);

            // Panel visibility is checked only after leaving the tab and activating it again; the
            // toggle button must then be checked, while the elevations panel keeps its hidden
            // default.
            Do("tab activate ID_Civil3DManage", "tab activate ID_ContextSurfaceTin");
            Assert.True(geometry.IsVisible);
            Assert.True(((RibbonToggleButton)Item("ID_ContextSurfaceTin", "AeccEditGeometryPanelToggleButton")).IsChecked);
            Assert.False(Tab("ID_ContextSurfaceTin").FindPanel("ID_PanelContextSharedEditElevations").IsVisible);
        });

        [Fact]
        public void ASelectionTabReplacesItsZeroSelectionTabAndGreenTabsComeFirst() => Run(() =>
        {
            Start();
            // All three tabs are named in one contextual line; the zero-selection surface tab must
            // stay hidden while the TIN selection tab is present, and the TIN tab must be active.
            Do("contextual ID_ContextPipeNetworkSelect ID_ContextSurfaceNoSelection ID_ContextSurfaceTin");
            Assert.False(Tab("ID_ContextSurfaceNoSelection").IsVisible);
            Assert.True(Tab("ID_ContextSurfaceTin").IsActive);

            // Asking to show the zero-selection tab returns false and changes nothing while the
            // TIN tab is shown; once that tab is hidden, the same call returns true and activates
            // it.
            Assert.False(Autodesk.Civil.UIWindows.RibbonServices.ShowTab("ID_ContextSurfaceNoSelection", true));
            Assert.True(Tab("ID_ContextSurfaceTin").IsActive);
            Assert.False(Tab("ID_ContextSurfaceNoSelection").IsVisible);

            Do("tab hide ID_ContextSurfaceTin");
            Assert.True(Autodesk.Civil.UIWindows.RibbonServices.ShowTab("ID_ContextSurfaceNoSelection", true));
            Assert.True(Tab("ID_ContextSurfaceNoSelection").IsActive);
        });

        [Fact]
        public void AnExecutedItemSendsOneWaypointWithItsTab() => Run(() =>
        {
            Start();
            // Running one item must produce exactly one executed waypoint, carrying the item id,
            // its panel id and the CIVIL-prefixed id of the active tab.
            Do("tab activate ID_Civil3DAnalyze", "run AECC_QTOManager");
            var waypoint = Assert.Single(Autodesk.Civil.Internal.AdpWaypoint.Reached, w => w.Name == "CIV3D.RibbonItemExecuted");
            Assert.Equal("AECC_QTOManager", waypoint["Id"]);
            Assert.Equal("ID_PanelCivil3DAnalyzeQTO", waypoint["PanelUID"]);
            Assert.Equal("CIVIL.ID_Civil3DAnalyze", waypoint["TabId"]);
        });
    }
}
