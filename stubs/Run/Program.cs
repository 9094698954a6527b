// Stand-in for the host CAD program: it starts the stand-in host with a ribbon layout, opens an
// empty drawing, loads the plug-in and calls ExtensionApplication.Initialize(), then plays the
// host's part, one line of standard input at a time. README.md describes the line format.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Ribbon;
using Autodesk.Windows;
using AcadApp = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace HostProgram
{
    public static class Host
    {
        public static Assembly PlugIn { get; private set; }
        public static RibbonPaletteSet Palette { get; private set; }
        private static readonly Dictionary<string, MethodInfo> Commands = new Dictionary<string, MethodInfo>(StringComparer.OrdinalIgnoreCase);
        private static readonly HashSet<string> ToolTipsOpened = new HashSet<string>();
        private static TextWriter Out = Console.Out;

        /// <summary>Starts the host with a ribbon layout and loads the plug-in, as the host does.</summary>
        public static void Start(string layout, TextWriter output)
        {
            Out = output;
            Autodesk.AutoCAD.EditorInput.Editor.Report = m => Out.WriteLine("message: " + m.Trim());
            Autodesk.Civil.Internal.AdpWaypoint.Report = w => Out.WriteLine("waypoint: " + w);
            Autodesk.Internal.InfoCenter.PaletteMgr.Report = b => Out.WriteLine(b);
            Autodesk.Civil.AeccRibbonCommandHandler.Report = c => Out.WriteLine("command: " + c);
            Autodesk.Civil.AeccUiMgd.PressurePipes.LayoutData.Report = c => Out.WriteLine(c);

            Autodesk.AutoCAD.Runtime.SystemObjects.ServiceDictionary.Add("AxUi");
            Microsoft.Win32.Registry.LocalMachine.CreateSubKey(HostApplicationServices.Current.MachineRegistryProductRootKey).Dispose();
            AcadApp.SetSystemVariable("COLORTHEME", (short)0);
            AcadApp.SetSystemVariable("STATUSBAR", (short)0);
            AcadApp.DocumentManager.Open("Drawing1.dwg");
            Palette = RibbonServices.CreateRibbonPaletteSet();
            ReadLayout(layout);

            PlugIn = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AeccUiWindows.dll"));
            var types = PlugInTypes().ToList();
            // Only public static methods are registered here, and only under their global name.
            // AutoCAD also accepts instance command methods, creating an object for each document,
            // and also runs a command by its local name.
            foreach (var method in types.SelectMany(t => t.GetMethods(BindingFlags.Public | BindingFlags.Static)))
                try
                {
                    foreach (var attribute in method.GetCustomAttributes<Autodesk.AutoCAD.Runtime.CommandMethodAttribute>())
                        Commands[attribute.GlobalName] = method;
                }
                catch (FileNotFoundException) { } // a method whose signature names a WPF type is no command
            // This host never calls Terminate on the instance when it reaches quit or end of
            // input, unlike AutoCAD, which calls Terminate on shutdown.
            var start = types.Single(t => typeof(Autodesk.AutoCAD.Runtime.IExtensionApplication).IsAssignableFrom(t));
            ((Autodesk.AutoCAD.Runtime.IExtensionApplication)Activator.CreateInstance(start)).Initialize();
        }

        /// <summary>
        /// The layout: "tab ID | title | flags" (flags: contextual, hidden, active, theme=NAME),
        /// then indented "panel ID" and "KIND ID" item lines; an item goes into the item above it
        /// that is one level (two spaces) less indented.
        /// </summary>
        private static void ReadLayout(string layout)
        {
            RibbonTab tab = null;
            RibbonPanel panel = null;
            var parents = new Dictionary<int, IRibbonContainer>();
            foreach (var raw in layout.Split('\n').Select(l => l.TrimEnd('\r')).Where(l => l.Trim().Length > 0 && !l.Trim().StartsWith("#")))
            {
                var depth = (raw.Length - raw.TrimStart().Length) / 2;
                var words = raw.Trim().Split(new[] { ' ' }, 2);
                if (words[0] == "tab")
                {
                    var parts = words[1].Split('|').Select(p => p.Trim()).ToArray();
                    var flags = parts.Length > 2 ? parts[2].Split(' ') : new string[0];
                    tab = new RibbonTab { Id = parts[0], Name = parts[0].Split('.').Last(), Title = parts.Length > 1 ? parts[1] : "", IsContextualTab = flags.Contains("contextual") };
                    tab.Theme = flags.Where(f => f.StartsWith("theme=")).Select(f => (TabTheme)typeof(TabThemes).GetProperty(f.Substring(6)).GetValue(null)).FirstOrDefault();
                    tab.IsVisible = !flags.Contains("hidden");
                    Palette.RibbonControl.Tabs.Add(tab);
                    tab.IsActive = flags.Contains("active");
                }
                else if (words[0] == "panel")
                {
                    panel = new RibbonPanel { UID = words[1], Source = new RibbonPanelSource { Id = words[1], UID = words[1], Title = words[1] } };
                    tab.Panels.Add(panel);
                }
                else
                {
                    var type = typeof(RibbonItem).Assembly.GetType("Autodesk.Windows." + words[0]) ?? typeof(RibbonCommandButton).Assembly.GetType("Autodesk.AutoCAD.Ribbon." + words[0], true);
                    var item = (RibbonItem)Activator.CreateInstance(type);
                    item.Id = item.UID = words[1];
                    item.ToolTip = new RibbonToolTip { Title = words[1], Content = words[1] + " content" };
                    (depth > 2 ? parents[depth - 1].Items : panel.Source.Items).Add(item);
                    if (item is IRibbonContainer container) parents[depth] = container;
                }
            }
        }

        /// <summary>The plug-in's types that load here: those built on WPF do not.</summary>
        private static IEnumerable<Type> PlugInTypes()
        {
            try { return PlugIn.GetTypes(); }
            catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
        }

        private static RibbonTab Tab(string id) => Palette.RibbonControl.Tabs.Single(t => t.Id == id || t.Id.EndsWith("." + id));
        private static RibbonItem Item(string id) => Palette.RibbonControl.Tabs.Select(t => t.FindItem(id, true)).First(i => i != null);

        /// <summary>Runs one line; a prompt the line starts reads its answer from nextLine.</summary>
        public static void Execute(string line, Func<string> nextLine)
        {
            var w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) return;
            var docs = AcadApp.DocumentManager;
            var doc = docs.MdiActiveDocument;
            switch (w[0])
            {
                case "add":
                    var obj = (DBObject)Activator.CreateInstance(typeof(Autodesk.Civil.DatabaseServices.Entity).Assembly.GetType("Autodesk.Civil.DatabaseServices." + w[1], true));
                    foreach (var pair in w.Skip(2).Select(a => a.Split(new[] { '=' }, 2)))
                    {
                        var property = obj.GetType().GetProperty(pair[0]);
                        property.SetValue(obj, Parse(pair[1].Replace('_', ' '), property.PropertyType));
                    }
                    Out.WriteLine("id " + doc.Database.Add(obj));
                    break;
                case "select": doc.Editor.SetImpliedSelection(w.Skip(1).Select(h => doc.Database.GetObjectId(long.Parse(h))).ToArray()); break;
                case "open":
                    AeccDesktopConnector.FileOperations.RaiseFileWillOpen(w[1], w.Contains("readonly"));
                    docs.Open(w[1], () =>
                    {
                        if (w.Contains("latestref"))
                            Autodesk.Civil.AeccUiMgd.AeccReferenceStatusUtils.getInstatnce().RaiseReferenceStatusChanged(new Autodesk.Civil.AeccUiMgd.ManagedAuthMsg
                            { dataReferenceStatus = Autodesk.Civil.AeccUiMgd.ManagedDataReferenceStatus.kLatestVersion, fileName = w[1] });
                    });
                    break;
                case "activate": docs.Activate(docs.Documents.Single(d => d.Name == w[1])); break;
                case "close": docs.Close(docs.Documents.Single(d => d.Name == w[1])); break;
                case "save":
                    if (w.Length > 2) doc.Name = w[2];
                    doc.EndCommand(w.Length > 2 ? "SAVEAS" : "QSAVE");
                    break;
                case "setvar": AcadApp.SetSystemVariable(w[1], short.TryParse(w[2], out var s) ? (object)s : w[2]); break;
                case "regset":
                    using (var key = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(HostApplicationServices.Current.MachineRegistryProductRootKey))
                        key.SetValue(w[1], string.Join(" ", w.Skip(2)));
                    break;
                case "drive": AeccDesktopConnector.DesktopConnectorDrive.Roots.Add(w[1]); break;
                case "tab":
                    var tab = Tab(w[2]);
                    if (w[1] == "activate") tab.IsActive = true; else tab.IsVisible = w[1] == "show";
                    break;
                case "contextual": Palette.DisplayContextualTabs(w.Skip(1).Select(Tab)); break;
                case "tooltip":
                    var tipItem = Item(w[1]);
                    Autodesk.Windows.ComponentManager.OpenToolTip(tipItem, ToolTipsOpened.Add(w[1]));
                    Out.WriteLine("tooltip: " + ((RibbonToolTip)tipItem.ToolTip).Content);
                    break;
                case "run": Autodesk.Windows.ComponentManager.ExecuteItem(Item(w[1]), Autodesk.Internal.Windows.RibbonItemHost.RibbonTab); break;
                case "click": Autodesk.Windows.ComponentManager.InfoCenterPaletteManager.ClickAction(w[1]); break;
                case "workspace": Autodesk.AutoCAD.Internal.Reactors.CuiEventManager.Instance().RestoreWorkspace(); break;
                case "call":
                    var name = w[1].Split('.');
                    var member = PlugInTypes().Single(t => t.Name == name[0]).GetMember(name[1], BindingFlags.Public | BindingFlags.Static).First();
                    var result = member is PropertyInfo p ? p.GetValue(null)
                        : ((MethodInfo)member).Invoke(null, ((MethodInfo)member).GetParameters().Select((pi, i) => Parse(w[i + 2], pi.ParameterType)).ToArray());
                    Out.WriteLine("result: " + (result ?? "(none)"));
                    break;
                case "print": Print(w.Length > 1 ? Tab(w[1]) : Palette.RibbonControl.ActiveTab); break;
                default:
                    if (!Commands.TryGetValue(w[0], out var command)) { Out.WriteLine("unknown: " + w[0]); break; }
                    Autodesk.AutoCAD.EditorInput.Editor.Answer = prompt => { Out.WriteLine("prompt: " + prompt); var a = nextLine(); return a == "" ? null : a; };
                    command.Invoke(null, null);
                    break;
            }
        }

        private static object Parse(string text, Type type)
        {
            if (type == typeof(ObjectId)) return AcadApp.DocumentManager.MdiActiveDocument.Database.GetObjectId(long.Parse(text));
            if (type == typeof(RibbonTab)) return Tab(text);
            if (type.IsEnum) return Enum.Parse(type, text);
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        private static void Print(RibbonTab shown)
        {
            foreach (var tab in Palette.RibbonControl.Tabs)
                Out.WriteLine($"tab {tab.Id} \"{tab.Title}\"{(tab.IsVisible ? "" : " hidden")}{(tab.IsActive ? " active" : "")}");
            if (shown == null) return;
            foreach (var panel in shown.Panels)
            {
                Out.WriteLine($"  panel {panel.UID}{(panel.IsVisible ? "" : " hidden")}{(panel.IsEnabled ? "" : " disabled")}");
                PrintItems(panel.Source.Items, "    ");
            }
        }

        private static void PrintItems(IEnumerable<RibbonItem> items, string indent)
        {
            foreach (var item in items)
            {
                var macro = item is RibbonCommandButton b && !string.IsNullOrEmpty(b.Macro) ? " macro=" + b.Macro : "";
                var check = item is RibbonToggleButton t ? (t.IsChecked ? " checked" : " unchecked") : "";
                Out.WriteLine($"{indent}{item.GetType().Name} {item.Id}{(item.IsVisible ? "" : " hidden")}{(item.IsEnabled ? "" : " disabled")}{check}{macro}");
                if (item is IRibbonContainer c) PrintItems(c.Items, indent + "  ");
            }
        }
    }

    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 1) { Console.Error.WriteLine("usage: mono Run.exe LAYOUT-FILE < LINES"); return 2; }
            Host.Start(File.ReadAllText(args[0]), Console.Out);
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                Console.WriteLine("> " + line);
                try { Host.Execute(line, () => Console.ReadLine() ?? ""); }
                catch (Exception e) { Console.WriteLine("error: " + (e is TargetInvocationException ? e.InnerException : e).Message); }
            }
            return 0;
        }
    }
}
