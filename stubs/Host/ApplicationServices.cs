// Stand-in for the host CAD program's managed libraries: application services, documents, the
// drawing database, the editor, the runtime, system variables, UI bindings and the ribbon palette.
// It keeps the host's names. Its state is set by the host program or by a test.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Windows.Data;

namespace Autodesk.AutoCAD.Runtime
{
    public interface IExtensionApplication { void Initialize(); void Terminate(); }

    [AttributeUsage(AttributeTargets.Method)]
    public class CommandMethodAttribute : Attribute
    {
        public CommandMethodAttribute(string globalName) { GlobalName = globalName; }
        public string GlobalName { get; }
    }

    /// <summary>
    /// Carries only a message here, while the host's Runtime.Exception also has an ErrorStatus;
    /// errors such as "eWasErased" therefore show up only as message text in this stub.
    /// </summary>
    public class Exception : System.Exception { public Exception(string message = null) : base(message) { } }

    public class RXClass
    {
        /// <summary>
        /// The name here is the .NET type name, e.g. "Alignment", unlike the host, whose RXClass
        /// names are native class names such as "AcDbLine"; so Selection.ContainsOnly matches
        /// different strings in this stub than in the host.
        /// </summary>
        public RXClass(Type type) { Name = type.Name; }
        public string Name { get; }
    }

    public static class RXObject
    {
        private static readonly Dictionary<Type, RXClass> Classes = new Dictionary<Type, RXClass>();
        public static RXClass GetClass(Type type) => Classes.TryGetValue(type, out var c) ? c : Classes[type] = new RXClass(type);
    }

    public class DynamicLinkerEventArgs : EventArgs { public string FileName { get; set; } }

    public class DynamicLinker
    {
        public int ProductLcid { get; set; } = 1033;
        /// <summary>
        /// ModuleLoaded is never raised in this stub, while the host raises it as modules load.
        /// </summary>
        public event EventHandler<DynamicLinkerEventArgs> ModuleLoaded;
    }

    public static class SystemObjects
    {
        public static DynamicLinker DynamicLinker { get; } = new DynamicLinker();
        public static HashSet<string> ServiceDictionary { get; } = new HashSet<string>();
    }

    /// <summary>The host's registry access, over the machine's registry.</summary>
    public static class Registry
    {
        public static RegistryKey LocalMachine => new RegistryKey(Microsoft.Win32.Registry.LocalMachine);
        public static RegistryKey CurrentUser => new RegistryKey(Microsoft.Win32.Registry.CurrentUser);
    }

    public sealed class RegistryKey : IDisposable
    {
        private readonly Microsoft.Win32.RegistryKey _key;
        internal RegistryKey(Microsoft.Win32.RegistryKey key) { _key = key; }
        private static RegistryKey Wrap(Microsoft.Win32.RegistryKey key) => key == null ? null : new RegistryKey(key);
        public RegistryKey OpenSubKey(string name, bool writable) => Wrap(_key.OpenSubKey(name, writable));
        public RegistryKey CreateSubKey(string name, Microsoft.Win32.RegistryKeyPermissionCheck check) => Wrap(_key.CreateSubKey(name, check));
        public object GetValue(string name) => _key.GetValue(name);
        public void SetValue(string name, object value) => _key.SetValue(name, value);
        public void Dispose() => _key.Dispose();
    }
}

namespace Autodesk.AutoCAD.DatabaseServices
{
    using Autodesk.AutoCAD.Runtime;

    public enum OpenMode { ForRead, ForWrite, ForNotify }

    public struct ObjectId : IEquatable<ObjectId>
    {
        internal ObjectId(Database database, long handle) { Database = database; Handle = handle; }
        public Database Database { get; }
        public long Handle { get; }
        public static ObjectId Null => default;
        public bool IsNull => Database == null;
        /// <summary>
        /// Gives the handle number as a pointer, not a pointer to a native object as in the host.
        /// </summary>
        public IntPtr OldIdPtr => new IntPtr(Handle);
        public RXClass ObjectClass => IsNull ? null : RXObject.GetClass(Database.GetObject(this).GetType());
        public bool Equals(ObjectId other) => Database == other.Database && Handle == other.Handle;
        public override bool Equals(object obj) => obj is ObjectId other && Equals(other);
        public override int GetHashCode() => Handle.GetHashCode();
        public static bool operator ==(ObjectId a, ObjectId b) => a.Equals(b);
        public static bool operator !=(ObjectId a, ObjectId b) => !a.Equals(b);
        public override string ToString() => Handle.ToString();
    }

    public class ObjectIdCollection : IEnumerable
    {
        private readonly List<ObjectId> _ids = new List<ObjectId>();
        public int Count => _ids.Count;
        public ObjectId this[int index] => _ids[index];
        public void Add(ObjectId id) => _ids.Add(id);
        public IEnumerator GetEnumerator() => _ids.GetEnumerator();
    }

    public class DBObject
    {
        public ObjectId ObjectId { get; internal set; }
        public bool IsErased { get; set; }
    }

    public class Entity : DBObject { }

    /// <summary>A drawing's object table: objects are added by the host and opened by id.</summary>
    public class Database
    {
        private readonly Dictionary<long, DBObject> _objects = new Dictionary<long, DBObject>();
        /// <summary>
        /// Static, so handles count up across every database in the process, while the host numbers
        /// handles within each database.
        /// </summary>
        private static long s_nextHandle = 1;

        public ObjectId Add(DBObject obj)
        {
            obj.ObjectId = new ObjectId(this, s_nextHandle++);
            _objects[obj.ObjectId.Handle] = obj;
            return obj.ObjectId;
        }

        public DBObject GetObject(ObjectId id) => _objects.TryGetValue(id.Handle, out var o) ? o : null;
        public ObjectId GetObjectId(long handle) => _objects.ContainsKey(handle) ? new ObjectId(this, handle) : ObjectId.Null;
    }

    public class HostApplicationServices
    {
        public static HostApplicationServices Current { get; } = new HostApplicationServices();
        /// <summary>
        /// Fixed, settable default path here, unlike the host, which reports its own product
        /// registry key.
        /// </summary>
        public string MachineRegistryProductRootKey { get; set; } = @"Software\StandInHost";
        public string UserRegistryProductRootKey { get; set; } = @"Software\StandInHost";
        public string releaseMarketVersion { get; set; } = "1";
    }
}

namespace Autodesk.AutoCAD.EditorInput
{
    public enum PromptStatus { OK, Cancel, None, Error }

    public class SelectedObject
    {
        public SelectedObject(ObjectId id) { ObjectId = id; }
        public ObjectId ObjectId { get; }
    }

    public class SelectionSet
    {
        private readonly ObjectId[] _ids;
        public SelectionSet(ObjectId[] ids) { _ids = ids; }
        public int Count => _ids.Length;
        public SelectedObject this[int index] => new SelectedObject(_ids[index]);
        public ObjectId[] GetObjectIds() => (ObjectId[])_ids.Clone();
    }

    public class PromptSelectionResult
    {
        public PromptStatus Status { get; set; }
        public SelectionSet Value { get; set; }
    }

    public class PromptSaveFileOptions
    {
        public PromptSaveFileOptions(string message) { Message = message; }
        public string Message { get; }
        public string Filter { get; set; }
        public string InitialDirectory { get; set; }
        public string InitialFileName { get; set; }
    }

    public class PromptFileNameResult
    {
        public PromptStatus Status { get; set; }
        public string StringResult { get; set; }
    }

    public class Editor
    {
        private ObjectId[] _implied = new ObjectId[0];

        /// <summary>Answers the next prompt: null cancels it. Set by the host program or a test.</summary>
        public static Func<string, string> Answer = _ => null;
        public static Action<string> Report = _ => { };

        public void WriteMessage(string message) => Report(message);

        /// <summary>The pick-first selection the host set.</summary>
        public PromptSelectionResult SelectImplied() => new PromptSelectionResult
        {
            Status = _implied.Length > 0 ? PromptStatus.OK : PromptStatus.Error,
            Value = _implied.Length > 0 ? new SelectionSet(_implied) : null
        };

        public void SetImpliedSelection(ObjectId[] ids)
        {
            _implied = ids;
            Autodesk.AutoCAD.ApplicationServices.Application.UIBindings.Collections.Selection.Set(ids);
        }

        public PromptFileNameResult GetFileNameForSave(PromptSaveFileOptions options)
        {
            // Only Message reaches Answer; Filter, InitialDirectory and InitialFileName are
            // ignored, and no dialog is shown as it would be in the host.
            var answer = Answer(options.Message);
            return new PromptFileNameResult { Status = answer == null ? PromptStatus.Cancel : PromptStatus.OK, StringResult = answer };
        }
    }
}

namespace Autodesk.AutoCAD.ApplicationServices
{
    public class CommandEventArgs : EventArgs
    {
        public CommandEventArgs(string name) { GlobalCommandName = name; }
        public string GlobalCommandName { get; }
    }
    public delegate void CommandEventHandler(object sender, CommandEventArgs e);

    public class Document
    {
        public Document(string name) { Name = name; }
        public string Name { get; set; }
        public Database Database { get; } = new Database();
        public Editor Editor { get; } = new Editor();
        public bool IsActive { get; internal set; }
        public event CommandEventHandler CommandEnded;
        public void EndCommand(string name) => CommandEnded?.Invoke(this, new CommandEventArgs(name));
    }

    public class DocumentCollectionEventArgs : EventArgs
    {
        public DocumentCollectionEventArgs(Document document) { Document = document; }
        public Document Document { get; }
    }
    public delegate void DocumentCollectionEventHandler(object sender, DocumentCollectionEventArgs e);

    public class DocumentCollection
    {
        public List<Document> Documents { get; } = new List<Document>();
        public Document MdiActiveDocument => CurrentDocument;
        public Document CurrentDocument { get; private set; }
        public event DocumentCollectionEventHandler DocumentBecameCurrent, DocumentActivated, DocumentToBeDestroyed, DocumentCreated, DocumentCreateStarted;

        public Document Open(string name, Action whileCreating = null)
        {
            var doc = new Document(name);
            DocumentCreateStarted?.Invoke(this, new DocumentCollectionEventArgs(doc));
            whileCreating?.Invoke();
            Documents.Add(doc);
            Activate(doc);
            DocumentCreated?.Invoke(this, new DocumentCollectionEventArgs(doc));
            return doc;
        }

        public void Activate(Document doc)
        {
            if (CurrentDocument != null) CurrentDocument.IsActive = false;
            CurrentDocument = doc;
            doc.IsActive = true;
            doc.Editor.SetImpliedSelection(doc.Editor.SelectImplied().Value?.GetObjectIds() ?? new ObjectId[0]);
            DocumentBecameCurrent?.Invoke(this, new DocumentCollectionEventArgs(doc));
            DocumentActivated?.Invoke(this, new DocumentCollectionEventArgs(doc));
        }

        public void Close(Document doc)
        {
            DocumentToBeDestroyed?.Invoke(this, new DocumentCollectionEventArgs(doc));
            Documents.Remove(doc);
            if (CurrentDocument == doc) { CurrentDocument = null; if (Documents.Count > 0) Activate(Documents[Documents.Count - 1]); }
        }
    }

    public class UIBindings
    {
        public SystemVariables SystemVariables { get; } = new SystemVariables();
        public UICollections Collections { get; } = new UICollections();
    }

    public class UICollections { public Selection Selection { get; } = new Selection(); }

    public class SystemVariables
    {
        private readonly Dictionary<string, SystemVariable> _vars = new Dictionary<string, SystemVariable>(StringComparer.OrdinalIgnoreCase);
        public SystemVariable this[string name] => _vars.TryGetValue(name, out var v) ? v : _vars[name] = new SystemVariable();
    }

    /// <summary>
    /// Always IntPtr.Zero here, unlike the host, which gives its main window's handle.
    /// </summary>
    public class MainWindow { public IntPtr Handle => IntPtr.Zero; }

    namespace Core
    {
        public class Application
        {
            public static DocumentCollection DocumentManager { get; set; } = new DocumentCollection();
            public static UIBindings UIBindings { get; } = new UIBindings();
            public static MainWindow MainWindow { get; } = new MainWindow();
            public static event EventHandler QuitWillStart;

            /// <summary>System variables come from the host's table; an unknown name gives null.</summary>
            public static object GetSystemVariable(string name) => UIBindings.SystemVariables[name].Value;
            /// <summary>
            /// In this stub GetSystemVariable already gives null for an unknown name, and reading
            /// that name adds an entry for it; in the host GetSystemVariable throws for an unknown
            /// name and only TryGetSystemVariable gives null.
            /// </summary>
            public static object TryGetSystemVariable(string name) => GetSystemVariable(name);
            public static void SetSystemVariable(string name, object value) => UIBindings.SystemVariables[name].Value = value;
        }
    }

    public class Application : Core.Application { }
}

namespace Autodesk.AutoCAD.Windows.Data
{
    public class SystemVariable : INotifyPropertyChanged
    {
        private object _value;
        public event PropertyChangedEventHandler PropertyChanged;
        public object Value
        {
            get => _value;
            set { if (Equals(_value, value)) return; _value = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Value")); }
        }
    }

    public interface IDataItem { ObjectId ObjectId { get; } }

    public class DataItem : IDataItem
    {
        public DataItem(ObjectId id) { ObjectId = id; }
        public ObjectId ObjectId { get; }
    }

    /// <summary>The pick-first selection as the UI sees it: one item per selected object.</summary>
    public class Selection : ObservableCollection<IDataItem>
    {
        public void Set(IEnumerable<ObjectId> ids)
        {
            Items.Clear();
            foreach (var id in ids) Items.Add(new DataItem(id));
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        /// <summary>True when every selected object is of one of the named classes.</summary>
        public bool ContainsOnly(params string[] classNames) =>
            this.All(i => classNames.Contains(i.ObjectId.ObjectClass?.Name));
    }
}

namespace Autodesk.AutoCAD.Windows
{
    using Autodesk.AutoCAD.Colors;

    public class ColorDialog
    {
        public enum ColorTabs { ACITab = 1, TrueColorTab = 2, ColorBookTab = 4 }
        /// <summary>The user's answer to the dialog; set by the host program or a test.</summary>
        public static Func<Color, Color> Answer = _ => null;
        public Color Color { get; set; }
        public bool IncludeByBlockByLayer { get; set; }
        /// <summary>
        /// Empty, unlike the host's dialog: the chosen tabs have no effect, and neither does
        /// IncludeByBlockByLayer, since ShowModal only asks Answer.
        /// </summary>
        public void SetDialogTabs(ColorTabs tabs) { }

        public bool? ShowModal()
        {
            var picked = Answer(Color);
            if (picked == null) return false;
            Color = picked;
            return true;
        }
    }
}

namespace Autodesk.AutoCAD.Colors
{
    public enum ColorMethod { ByLayer = 192, ByBlock, ByColor, ByAci }

    public class Color
    {
        private Color(ColorMethod method, short index) { ColorMethod = method; ColorIndex = index; }
        public ColorMethod ColorMethod { get; }
        public short ColorIndex { get; }
        public static Color FromColorIndex(ColorMethod method, short index) => new Color(method, index);
        public override bool Equals(object obj) => obj is Color c && c.ColorMethod == ColorMethod && c.ColorIndex == ColorIndex;
        public override int GetHashCode() => ColorIndex;
    }
}

namespace Autodesk.AutoCAD.Internal
{
    public enum ColorThemeEnum { Theme_Dark = 0, Theme_Light = 1 }
}

namespace Autodesk.AutoCAD.Internal.Reactors
{
    public delegate void WorkspaceRestoreEventHandler(object sender, EventArgs e);

    public class CuiEventManager
    {
        private static readonly CuiEventManager s_instance = new CuiEventManager();
        public static CuiEventManager Instance() => s_instance;
        public event WorkspaceRestoreEventHandler WorkspaceRestore;
        public void RestoreWorkspace() => WorkspaceRestore?.Invoke(this, EventArgs.Empty);
    }
}

namespace Autodesk.AutoCAD.Ribbon
{
    using Autodesk.Windows;

    public class ContextualTabEventArgs : EventArgs
    {
        public Collection<RibbonTab> DisplayedTabs { get; } = new Collection<RibbonTab>();
    }

    public class RibbonPaletteSet
    {
        public RibbonControl RibbonControl { get; } = new RibbonControl();
        public bool Visible { get; set; } = true;
        public event EventHandler WorkspaceLoaded, WorkspaceUnloading, TabLoaded;
        public event EventHandler<ContextualTabEventArgs> ContextualTabDisplayed;

        public void LoadWorkspace() => WorkspaceLoaded?.Invoke(this, EventArgs.Empty);
        public void UnloadWorkspace() => WorkspaceUnloading?.Invoke(this, EventArgs.Empty);

        /// <summary>The host displays contextual tabs: listeners may reorder or drop them, then the rest are shown.</summary>
        public IList<RibbonTab> DisplayContextualTabs(IEnumerable<RibbonTab> tabs)
        {
            var e = new ContextualTabEventArgs();
            foreach (var t in tabs) e.DisplayedTabs.Add(t);
            ContextualTabDisplayed?.Invoke(this, e);
            foreach (var t in e.DisplayedTabs) t.IsVisible = true;
            if (e.DisplayedTabs.Count > 0) e.DisplayedTabs[0].IsActive = true;
            return e.DisplayedTabs;
        }
    }

    public static class RibbonServices
    {
        public static RibbonPaletteSet RibbonPaletteSet { get; private set; }
        public static event EventHandler RibbonPaletteSetCreated;

        public static RibbonPaletteSet CreateRibbonPaletteSet()
        {
            RibbonPaletteSet = new RibbonPaletteSet();
            RibbonPaletteSetCreated?.Invoke(RibbonPaletteSet, EventArgs.Empty);
            return RibbonPaletteSet;
        }
    }

    /// <summary>A button that runs a menu macro.</summary>
    public class RibbonCommandButton : RibbonButton
    {
        public string MenuMacroId { get => Get<string>(); set => Set(value); }
        public string Macro { get => Get<string>(); set => Set(value); }
    }
}
