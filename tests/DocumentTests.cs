/*
 * Checks how the plug-in reacts to drawing events from the host. It covers a ribbon item that
 * follows whether the active file is a template, data shortcut tooltips and buttons that depend on
 * cloud authorization inside a cloud drive, the duration waypoints sent for each opened drawing,
 * and the balloon about missing cloud authorization. Host lines open, save and activate drawings
 * and register cloud drive roots, while Authorize changes the authorization flag directly between
 * lines.
 */
using System.IO;
using System.Linq;
using System.Threading;
using Autodesk.Civil.Internal;
using Autodesk.Civil.UIWindows;
using Autodesk.Windows;
using Xunit;
using static Tests.HostSession;

namespace Tests
{
    public class DocumentTests
    {
        /// <summary>The user's cloud authorization: only a test sets it.</summary>
        private static void Authorize(bool authorized) => Autodesk.Civil.AeccUiMgd.WebServiceUtils.Authorized = authorized;

        [Fact]
        public void TheTemplateDefaultsItemShowsOnlyForATemplate() => Run(() =>
        {
            Start();
            var item = Item("ID_Civil3DManage", "RBN_ReferenceTemplateSetDefaults");
            // Visibility follows the active document. Opening a .dwt shows the item, and a save
            // with a new name, which ends a SAVEAS command, re-evaluates it.
            Do("open site.dwt");
            Assert.True(item.IsVisible);
            Do("save as site.dwg");
            Assert.False(item.IsVisible);
            // Switching back to Drawing1 and saving it as a template shows the item again.
            Do("activate Drawing1.dwg", "save as base.dwt");
            Assert.True(item.IsVisible);
        });

        [Fact]
        public void DataShortcutTooltipsSwapWhileUnauthorizedInACloudDrive() => Run(() =>
        {
            Start();
            // Registering /cloud as a drive root makes files opened under it cloud files.
            Do("drive /cloud", "open /cloud/site.dwg");
            // While unauthorized, the synchronize tooltip shows an entitlement message and has
            // help disabled.
            Assert.Contains("You are not entitled", Do("tooltip AECC_SynchronizeReferences"));
            Assert.False(((RibbonToolTip)Item("ID_Civil3DManage", "AECC_SynchronizeReferences").ToolTip).IsHelpEnabled);
            Authorize(true);
            // With authorization, the tooltip shows the item's own content again.
            Assert.Contains("tooltip: AECC_SynchronizeReferences content", Do("tooltip AECC_SynchronizeReferences"));
            Authorize(false);
            // The create tooltip keeps its own content even while unauthorized.
            Assert.Contains("tooltip: AECC_CreateDataShortcuts content", Do("tooltip AECC_CreateDataShortcuts"));
            // The test switches away from the Manage tab and back before each enabled check, so
            // the check reads the state set on re-activation.
            Do("tab activate ID_Civil3DAnalyze", "tab activate ID_Civil3DManage");
            Assert.False(Item("ID_Civil3DManage", "AECC_SynchronizeReferences").IsEnabled);
            Authorize(true);
            Do("tab activate ID_Civil3DAnalyze", "tab activate ID_Civil3DManage");
            Assert.True(Item("ID_Civil3DManage", "AECC_SynchronizeReferences").IsEnabled);
        });

        [Fact]
        public void EachOpenedFileSendsOneDurationWaypoint() => Run(() =>
        {
            Start();
            DrawingOpenADP.RecordStart();
            // The readonly flag raises the file-will-open event with read-only set, and that flag
            // then appears in the waypoint and in the log line.
            Do("open site.dwg readonly");
            DrawingOpenADP.RecordBeginOpen("site.dwg");
            // The 50 ms pause between begin and end is why DwgOpenDuration, in seconds, must be at
            // least 0.05.
            Thread.Sleep(50);
            DrawingOpenADP.RecordEndOpen("site.dwg");
            DrawingOpenADP.RecordEnd("site.dwg");
            // A count is stored in the waypoint under its object type name.
            DrawingOpenADP.RecordCount("site.dwg", "Alignment", 3);
            DrawingOpenADP.RecordFinished("site.dwg");
            var waypoint = Assert.Single(AdpWaypoint.Reached, w => w.Name == "CIV3D.OpenDrawingDuration");
            Assert.Equal(true, waypoint["IsReadOnly"]);
            Assert.Equal(3, waypoint["Alignment"]);
            Assert.InRange((double)waypoint["DwgOpenDuration"], 0.05, 5);
            Assert.Contains("FileOperations_FileWillOpen: site.dwg True", File.ReadAllText(Autodesk.Civil.Logging.FileLogger.GetLogFile("")));
        });

        [Fact]
        public void OpenPhasesComeFromTheDialogOnlyWhenOneWasRecorded() => Run(() =>
        {
            Start();
            DrawingOpenADP.RecordStart();
            // Only the first file follows the recorded dialog, so only its waypoint counts file
            // selection inside the sync duration.
            DrawingOpenADP.RecordDialogToOpen();
            foreach (var file in new[] { "a.dwg", "b.dwg" })
            {
                DrawingOpenADP.RecordFileWillOpen(file, false);
                DrawingOpenADP.RecordBeginOpen(file);
                DrawingOpenADP.RecordEndOpen(file);
                DrawingOpenADP.RecordEnd(file);
                DrawingOpenADP.RecordFinished(file);
                DrawingOpenADP.RecordStart();
            }
            // c.dwg was never begun, so finishing it adds no third waypoint.
            DrawingOpenADP.RecordFinished("c.dwg");
            var waypoints = AdpWaypoint.Reached.Where(w => w.Name == "CIV3D.OpenDrawingDuration").ToList();
            Assert.Equal(2, waypoints.Count);
            Assert.Equal(true, waypoints[0]["IsSyncFileDurationIncludeSelectFileOperation"]);
            Assert.Equal(false, waypoints[1]["IsSyncFileDurationIncludeSelectFileOperation"]);
            // The phases split the total duration. Total minus the open, ending and finishing
            // durations equals the starting plus sync durations, within 1e-9.
            Assert.Equal((double)waypoints[0]["TotalDuration"] - (double)waypoints[0]["DwgOpenDuration"] - (double)waypoints[0]["EndingDuration"] - (double)waypoints[0]["FinishingDuration"],
                (double)waypoints[0]["StartingDuration"] + (double)waypoints[0]["SyncFileDuration"], 1e-9);
        });

        [Fact]
        public void NoAuthBalloonShowsUntilTheUserAsksNotToSeeItAgain() => Run(() =>
        {
            Start();
            Do("drive /cloud");
            // Opening a cloud file with latest reference status while unauthorized raises the
            // balloon.
            Assert.Contains("balloon NoC4C3DAuth", Do("open /cloud/a.dwg latestref"));
            // Neither a cloud file without latestref nor a local file with it raises a balloon.
            Assert.DoesNotContain("balloon", Do("open /cloud/b.dwg", "open /local/d.dwg latestref"));
            Authorize(true);
            Assert.DoesNotContain("balloon", Do("open /cloud/c.dwg latestref"));
            Authorize(false);
            // Clicking the balloon's action stops later balloons even while the user is still
            // unauthorized.
            Do("click NoC4C3DAuth");
            Assert.DoesNotContain("balloon", Do("open /cloud/e.dwg latestref"));
        });
    }
}
