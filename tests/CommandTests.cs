/*
 * Drives plug-in commands through the host session and checks what they leave behind: a ribbon
 * dump written to a file, the help and community link commands, the removal of trace listeners,
 * and the sample flags read from the product registry key. Each test runs inside Run, starts the
 * host, and then sends host lines with Do.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.ComponentModel;
using System.Reflection;
using Autodesk.Civil.UIWindows;
using Xunit;
using static Tests.HostSession;

namespace Tests
{
    public class CommandTests
    {
        [Fact]
        public void DumpWritesThePanelsAndNestedItemsOfTheActiveTab() => Run(() =>
        {
            Start();
            var file = Path.GetTempFileName();
            // The tab is shown and activated first, so the dump has an active tab to write. The
            // path after the command name answers its prompt, so the dump goes into the temporary
            // file.
            Do("tab show ID_ContextSurfaceTin", "tab activate ID_ContextSurfaceTin", "AeccDumpActiveRibbonTab", file);
            var dump = File.ReadAllLines(file);
            // Each nesting level adds four spaces. The split button sits directly in the panel,
            // and the breakline button sits inside the split button.
            Assert.Equal("Panel UID: ID_PanelContextSurfaceModify, Source UID: ID_PanelContextSurfaceModify", dump[0]);
            Assert.Equal("    Item ID: ID_SurfaceModifyAddDataRibbonSplitButton, Item Type: RibbonSplitButton, Text: ", dump[1]);
            Assert.Equal("        Item ID: AECC_AddSurfaceBreaklines, Item Type: RibbonButton, Text: ", dump[2]);

            File.Delete(file);
            // The host turns an empty answer into null, so the prompt gets no path. The test then
            // checks that the deleted file was not written again.
            Do("AeccDumpActiveRibbonTab", "");
            Assert.False(File.Exists(file));
            Do("tab hide ID_ContextSurfaceTin");
            // Once the only activated tab is hidden, the command writes its message instead of a
            // dump.
            Assert.Contains("No ribbon tab activated!", Do("AeccDumpActiveRibbonTab"));
        });

        [Fact]
        public void LinkCommandsStartTheirResourceUrl() => Run(() =>
        {
            // Mono here cannot shell-execute a URL: a started URL fails with "Cannot find the specified file".
            Start();
            // With no HelpDownloadURL value in the product key, this command throws nothing.
            Do("BelretecOpenDownloadOfflineHelp");
            // Once the URL is set, the command tries to start it. Reflection wraps the failure in
            // a TargetInvocationException, and the Win32Exception inside it is the start failure.
            var started = Assert.Throws<TargetInvocationException>(() => Do("regset HelpDownloadURL https://example.com/offline-help", "BelretecOpenDownloadOfflineHelp"));
            Assert.IsType<Win32Exception>(started.InnerException);
            // Every link command goes through the same start path and fails in the same way.
            foreach (var command in new[] { "BelretecOpenKnowledgeBase", "BelretecOpenDiscussionGroup", "BelretecOpenMosaicCommunity", "BelretecOpenDeveloperResources",
                                            "BelretecOpenProductFeedback", "BelretecOpenInfraWorksPage", "BelretecOpenGroupNetwork" })
                Assert.IsType<Win32Exception>(Assert.Throws<TargetInvocationException>(() => Do(command)).InnerException);
        });

        [Fact]
        public void DisableTraceListenerEmptiesTheListeners() => Run(() =>
        {
            Start();
            Do("BelretecDisableTraceListener");
            Assert.Empty(Trace.Listeners);
        });

        [Fact]
        public void SamplesAreAvailableFromTheProductKey() => Run(() =>
        {
            Start();
            // With no sample values in the product key, no sample is available.
            Assert.False(RibbonServices.IsSampleAvailable);
            Do("regset SampleOnline https://example.com/samples");
            Assert.True(RibbonServices.IsSampleOnlineAvailable);
            Assert.False(RibbonServices.IsSampleLocalAvailable);
            // One online source is enough for IsSampleAvailable while IsSampleLocalAvailable stays
            // false.
            Assert.True(RibbonServices.IsSampleAvailable);
        });
    }
}
