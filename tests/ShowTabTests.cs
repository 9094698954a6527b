/*
 * Tests of the RibbonServices calls that show, hide and toggle tabs and panels, and of the Boolean
 * each call returns. Every test runs in a fresh session through Run and calls Start first. Tabs
 * are found by id through Tab and Item. The pressure network test uses host lines to create and
 * select objects and then checks which layout tab is shown.
 */
using Autodesk.Civil.AeccUiMgd.PressurePipes;
using Autodesk.Civil.ApplicationServices;
using Xunit;
using static Tests.HostSession;
using RibbonServices = Autodesk.Civil.UIWindows.RibbonServices;

namespace Tests
{
    public class ShowTabTests
    {
        [Fact]
        public void SpecialTabsAreShownOrHiddenAndReported() => Run(() =>
        {
            Start();
            Assert.True(RibbonServices.ShowSurveyQueryTab(true));
            Assert.True(Tab("ID_ContextSurveyQuery").IsActive);
            // HideActiveTab hides the survey query tab that the previous call made active.
            Assert.True(RibbonServices.HideActiveTab());
            Assert.False(Tab("ID_ContextSurveyQuery").IsVisible);
            Assert.True(RibbonServices.ShowStationOffsetTab(true));
            Assert.True(Tab("ID_Civil3DTransparentCommandStationOffset").AllowTearOffContextualPanels);
            Assert.True(RibbonServices.ShowProfileToolsetTab(false));
            Assert.True(RibbonServices.ShowDriveTab(false));
            Assert.False(Tab("ID_ContextDrive").IsVisible);
            // An id with no matching tab returns false instead of throwing.
            Assert.False(RibbonServices.ShowTab("ID_ContextNoSuchTab", true));
            Assert.True(RibbonServices.ShowCorridorSectionEditorTab(false));
            // Setting the preview flag on the editor data singleton must be mirrored in the common
            // properties.
            Autodesk.Civil.AeccUiMgd.Roadway.CorridorSectionEditorData.Instance().IsShowPreviewPanel = true;
            Assert.True(Autodesk.Civil.UIWindows.ApplicationServices.Application.UIBindings.CommonProperties.IsShowSectionEditPreviewPanel);
        });

        [Fact]
        public void PressureLayoutModesAreExclusiveAndTheTitleFollowsTheNetwork() => Run(() =>
        {
            Start();
            // Object 1 is the empty pressure network named Main and 2 its pipe; selecting the pipe
            // shows the plan layout tab titled with the network name.
            Do("add PressurePipeNetwork Name=Main IsEmpty=true", "add PressurePipe NetworkId=1", "select 2");
            Assert.True(Tab("ID_ContextPressureNetworkPlanLayoutByPath").IsVisible);
            Assert.Equal("Pressure Network Plan Layout: Main", Tab("ID_ContextPressureNetworkPlanLayoutByPath").Title);

            // Entering profile layout ends plan layout, so the document reports only one mode
            // active and only the profile tab is visible.
            Assert.True(RibbonServices.ShowPressureProfileLayoutTab(true));
            var doc = CivilApplication.ActiveDocument;
            Assert.False(doc.IsPressurePlanLayoutByPathActive());
            Assert.True(doc.IsPressureProfileLayoutActive());
            Assert.False(Tab("ID_ContextPressureNetworkPlanLayoutByPath").IsVisible);
            Assert.True(Tab("ID_ContextPressureNetworkProfileLayout").IsVisible);

            // Renaming through LayoutData changes only the visible profile tab's title; the hidden
            // plan tab keeps the name Main.
            LayoutData.CurrentData.NetworkName = "Renamed";
            Assert.Equal("Pressure Network Profile Layout: Renamed", Tab("ID_ContextPressureNetworkProfileLayout").Title);
            Assert.Equal("Pressure Network Plan Layout: Main", Tab("ID_ContextPressureNetworkPlanLayoutByPath").Title);

            // Selecting a different kind of object, the TIN surface numbered 3, must close profile
            // layout and hide its tab.
            Do("add TinSurface", "select 3");
            Assert.False(Tab("ID_ContextPressureNetworkProfileLayout").IsVisible);
            Assert.False(doc.IsPressureProfileLayoutActive());
        });

        [Fact]
        public void TogglePanelsReportWhetherTheyChanged() => Run(() =>
        {
            Start();
            var manage = Tab("ID_Civil3DManage");
            // Each setter returns true only when it changed something. Asking to show a panel that
            // is already visible returns false. Unknown panel ids and a null tab return false.
            Assert.True(RibbonServices.IsTogglePanelVisible("ID_PanelDataShortcuts"));
            Assert.False(RibbonServices.SetTogglePanelVisible("ID_PanelDataShortcuts", true));
            Assert.True(RibbonServices.SetTogglePanelVisible("ID_PanelDataShortcuts", false));
            Assert.False(RibbonServices.IsTogglePanelVisible("ID_PanelDataShortcuts"));
            Assert.False(RibbonServices.SetTogglePanelVisible("ID_NoSuchPanel", false));
            Assert.True(RibbonServices.SetTogglePanelVisible(manage, "ID_PanelDataShortcuts", true));
            Assert.False(RibbonServices.SetTogglePanelVisible(null, "ID_PanelDataShortcuts", true));

            Assert.True(RibbonServices.SetTogglePanelButtonEnable(manage, "ID_PanelDataShortcuts", "AECC_CreateDataShortcuts", false));
            Assert.False(Item("ID_Civil3DManage", "AECC_CreateDataShortcuts").IsEnabled);
            // Disabling the panel a second time returns false because nothing changed.
            Assert.True(RibbonServices.SetTogglePanelEnable(manage, "ID_PanelDataShortcuts", false));
            Assert.False(RibbonServices.SetTogglePanelEnable(manage, "ID_PanelDataShortcuts", false));
            // With the panel disabled, disabling another of its buttons returns false and that
            // button stays enabled.
            Assert.False(RibbonServices.SetTogglePanelButtonEnable(manage, "ID_PanelDataShortcuts", "AECC_SynchronizeReferences", false));
            Assert.True(Item("ID_Civil3DManage", "AECC_SynchronizeReferences").IsEnabled);
        });
    }
}
