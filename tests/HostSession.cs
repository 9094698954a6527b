using System;
using System.IO;
using System.Linq;
using Autodesk.Civil.Internal;
using Autodesk.Windows;
using HostProgram;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Each test runs in an application domain of its own, with a registry of its own, where the
    /// host program starts with the sample layout and loads the plug-in.
    /// </summary>
    public static class HostSession
    {
        public static void Run(Action test)
        {
            // Mono keeps machine keys in MONO_REGISTRY_PATH, but user keys always in $HOME/.mono:
            // the product's user keys are cleared instead.
            var registry = Path.Combine(Path.GetTempPath(), "reg-" + Guid.NewGuid());
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", registry);
            Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(@"Software\StandInHost", false);
            Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(@"Software\Autodesk\Grading Optimization", false);
            var domain = AppDomain.CreateDomain("test", null, AppDomain.CurrentDomain.SetupInformation);
            try { domain.DoCallBack(new Invoker { Test = test }.Go); }
            finally
            {
                AppDomain.Unload(domain);
                if (Directory.Exists(registry)) Directory.Delete(registry, true);
            }
        }

        /// <summary>Runs the test in the other domain and brings its failure back as text.</summary>
        [Serializable]
        private class Invoker
        {
            public Action Test;
            public void Go()
            {
                try { Test(); }
                catch (Exception e) { throw new Exception(e.ToString()); }
            }
        }

        private static readonly StringWriter Output = new StringWriter();

        /// <summary>Starts the host program; the plug-in's Initialize() runs.</summary>
        public static void Start() =>
            Host.Start(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sample-layout.txt")), Output);

        /// <summary>Runs host lines (a prompt takes the following line) and returns what they printed.</summary>
        public static string Do(params string[] lines)
        {
            Output.GetStringBuilder().Clear();
            var queue = new System.Collections.Generic.Queue<string>(lines);
            while (queue.Count > 0) Host.Execute(queue.Dequeue(), () => queue.Count > 0 ? queue.Dequeue() : "");
            return Output.ToString();
        }

        public static RibbonTab Tab(string id) => Host.Palette.RibbonControl.Tabs.Single(t => t.Id == "CIVIL." + id);
        public static RibbonItem Item(string tabId, string itemId) => Tab(tabId).FindItem(itemId, true);
        public static T Obj<T>(long id) where T : class
        {
            var db = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Database;
            return db.GetObject(db.GetObjectId(id)) as T;
        }

        public static AdpWaypoint LastWaypoint(string name) => AdpWaypoint.Reached.Last(w => w.Name == name);
    }
}
