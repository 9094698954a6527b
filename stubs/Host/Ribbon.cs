// Stand-in for the host's ribbon library (tabs, panels, items, tooltips, themes, info center
// balloons). It keeps the host's names; values that are WPF objects in the host are typed object.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;

namespace Autodesk.Windows
{
    public abstract class RibbonObject : INotifyPropertyChanged
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();
        public event PropertyChangedEventHandler PropertyChanged;

        protected T Get<T>(T fallback = default, [CallerMemberName] string name = null) =>
            _values.TryGetValue(name, out var v) ? (T)v : fallback;

        protected void Set<T>(T value, [CallerMemberName] string name = null)
        {
            if (_values.TryGetValue(name, out var old) && Equals(old, value)) return;
            _values[name] = value;
            NotifyPropertyChanged(name);
        }

        protected void NotifyPropertyChanged(string name) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }

    public enum RibbonItemSize { Standard, Large }
    public enum RibbonSeparatorStyle { Line, Spacer, Invisible }

    public class RibbonItem : RibbonObject
    {
        public string Id { get => Get<string>(); set => Set(value); }
        public string UID { get => Get<string>(); set => Set(value); }
        public string Text { get => Get<string>(); set => Set(value); }
        public string KeyTip { get => Get<string>(); set => Set(value); }
        public bool IsVisible { get => Get(true); set => Set(value); }
        public bool IsEnabled { get => Get(true); set => Set(value); }
        public bool ShowText { get => Get<bool>(); set => Set(value); }
        public bool ShowImage { get => Get<bool>(); set => Set(value); }
        public RibbonItemSize Size { get => Get<RibbonItemSize>(); set => Set(value); }
        public double MinWidth { get => Get<double>(); set => Set(value); }
        public double Width { get => Get<double>(); set => Set(value); }
        public object Orientation { get => Get<object>(); set => Set(value); }
        public object ToolTip { get => Get<object>(); set => Set(value); }
        public object ImageBinding { get => Get<object>(); set => Set(value); }
        public object LargeImageBinding { get => Get<object>(); set => Set(value); }
        public object IsEnabledBinding { get => Get<object>(); set => Set(value); }
        public ICommand CommandHandler { get => Get<ICommand>(); set => Set(value); }
        public object CommandParameter { get => Get<object>(); set => Set(value); }

        public virtual void CopyFrom(RibbonItem source)
        {
            Id = source.Id; UID = source.UID; Text = source.Text; IsVisible = source.IsVisible; IsEnabled = source.IsEnabled;
            CommandHandler = source.CommandHandler; CommandParameter = source.CommandParameter;
        }
    }

    public class RibbonItemCollection : ObservableCollection<RibbonItem> { }

    /// <summary>An item holding other items: row panels, split buttons, checklists.</summary>
    public interface IRibbonContainer { RibbonItemCollection Items { get; } }

    public class RibbonButton : RibbonItem { }
    public class RibbonToggleButton : RibbonButton { public bool IsChecked { get => Get<bool>(); set => Set(value); } }
    public class RibbonMenuItem : RibbonButton { }
    public class RibbonCommandItem : RibbonButton { }
    public class RibbonSplitButton : RibbonButton, IRibbonContainer { public RibbonItemCollection Items { get; } = new RibbonItemCollection(); }
    public class RibbonChecklistButton : RibbonButton, IRibbonContainer { public RibbonItemCollection Items { get; } = new RibbonItemCollection(); }
    public class RibbonRowPanel : RibbonItem, IRibbonContainer
    {
        public RibbonItemCollection Items { get; } = new RibbonItemCollection();
        public bool IsTopJustified { get; set; }
    }
    public class RibbonRowBreak : RibbonItem { }
    public class RibbonSeparator : RibbonItem { public RibbonSeparatorStyle SeparatorStyle { get; set; } }
    public class RibbonLabel : RibbonItem { }
    public class RibbonTextBox : RibbonItem
    {
        public object TextValue { get => Get<object>(); set => Set(value); }
        public object TextValueBinding { get => Get<object>(); set => Set(value); }
    }
    public class RibbonGallery : RibbonItem { public object ItemsSourceBinding { get => Get<object>(); set => Set(value); } }

    public class RibbonCombo : RibbonItem
    {
        public object Current { get => Get<object>(); set => Set(value); }
        public RibbonItemCollection MenuItems { get; } = new RibbonItemCollection();
        public object ItemsBinding { get => Get<object>(); set => Set(value); }
        protected virtual void OnInitialized(object sender, EventArgs e) { }
    }

    public class RibbonSpinner : RibbonItem
    {
        public object Value { get => Get<object>(); set => Set(ValidateValue(value)); }
        public object ValueBinding { get => Get<object>(); set => Set(value); }
        protected virtual string ConvertToString(object value, System.Globalization.CultureInfo info) => Convert.ToString(value, info);
        protected virtual object ConvertFromString(string value, System.Globalization.CultureInfo info) => double.Parse(value, info);
        protected virtual object ValidateValue(object value) => value;
        protected virtual object Spin(object value, bool up) => (double)value + (up ? 1 : -1);
    }

    public class RibbonToolTipBase : RibbonObject { }

    public class RibbonToolTip : RibbonToolTipBase
    {
        public string Title { get => Get<string>(); set => Set(value); }
        public object Content { get => Get<object>(); set => Set(value); }
        public object ExpandedContent { get => Get<object>(); set => Set(value); }
        public string Command { get => Get<string>(); set => Set(value); }
        public bool IsHelpEnabled { get => Get<bool>(); set => Set(value); }
        public string HelpTopic { get => Get<string>(); set => Set(value); }
        public Uri HelpSource { get => Get<Uri>(); set => Set(value); }
    }

    public class RibbonPanelSource : RibbonObject
    {
        public string Id { get; set; }
        public string UID { get; set; }
        public string Title { get; set; }
        public string KeyTip { get; set; }
        public RibbonItemCollection Items { get; } = new RibbonItemCollection();

        /// <summary>Every item of the source, including those held in row panels and split buttons.</summary>
        public IEnumerable<RibbonItem> GetItemEnumerator() => Flatten(Items);

        internal static IEnumerable<RibbonItem> Flatten(IEnumerable<RibbonItem> items) =>
            items.SelectMany(i => new[] { i }.Concat(i is IRibbonContainer c ? Flatten(c.Items) : Enumerable.Empty<RibbonItem>()));
    }

    public class RibbonPanel : RibbonObject
    {
        public RibbonPanelSource Source { get; set; }
        public string UID { get; set; }
        public bool IsVisible { get => Get(true); set => Set(value); }
        public bool IsEnabled { get => Get(true); set => Set(value); }

        public RibbonItem FindItem(string id) => FindItem(id, false);

        /// <summary>Searches the panel's own items, or also the items nested in them when searchDeep.</summary>
        public RibbonItem FindItem(string id, bool searchDeep) =>
            (searchDeep ? RibbonPanelSource.Flatten(Source.Items) : Source.Items).FirstOrDefault(i => i.Id == id);
    }

    public class TabTheme { }

    public static class TabThemes
    {
        public static Dictionary<string, TabTheme> CustomThemes { get; } = new Dictionary<string, TabTheme>();
        public static TabTheme Blue { get; } = new TabTheme();
        public static TabTheme Cyan { get; } = new TabTheme();
        public static TabTheme Green { get; } = new TabTheme();
        public static TabTheme Purple { get; } = new TabTheme();
        public static TabTheme Yellow { get; } = new TabTheme();
    }

    public class RibbonTab : RibbonObject
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Title { get => Get<string>(); set => Set(value); }
        public bool IsContextualTab { get; set; }
        public TabTheme Theme { get; set; }
        public bool AllowTearOffContextualPanels { get; set; }
        public ObservableCollection<RibbonPanel> Panels { get; } = new ObservableCollection<RibbonPanel>();
        internal RibbonControl Owner { get; set; }
        public event EventHandler Activated;

        public bool IsVisible
        {
            get => Get(true);
            set { Set(value); if (!value && IsActive) IsActive = false; }
        }

        /// <summary>Activating a tab deactivates the others of its ribbon and raises Activated.</summary>
        public bool IsActive
        {
            get => Get<bool>();
            set
            {
                if (value == IsActive) return;
                if (value && Owner != null)
                    foreach (var other in Owner.Tabs.Where(t => t != this && t.IsActive)) other.IsActive = false;
                Set(value);
                if (value) Activated?.Invoke(this, EventArgs.Empty);
            }
        }

        public RibbonPanel FindPanel(string id) => Panels.FirstOrDefault(p => p.UID == id || p.Source?.Id == id);

        public RibbonItem FindItem(string id) => FindItem(id, false);
        public RibbonItem FindItem(string id, bool searchDeep) => FindItem(id, out _, searchDeep);

        public RibbonItem FindItem(string id, out RibbonPanel panel, bool searchDeep)
        {
            foreach (var p in Panels)
            {
                var item = p.FindItem(id, searchDeep);
                if (item != null) { panel = p; return item; }
            }
            panel = null;
            return null;
        }
    }

    public class RibbonTabCollection : ObservableCollection<RibbonTab>
    {
        private readonly RibbonControl _owner;
        public RibbonTabCollection(RibbonControl owner) { _owner = owner; }
        protected override void InsertItem(int index, RibbonTab item) { item.Owner = _owner; base.InsertItem(index, item); }
    }

    public class RibbonControl
    {
        public RibbonControl() { Tabs = new RibbonTabCollection(this); }
        public RibbonTabCollection Tabs { get; }
        /// <summary>
        /// IsLoaded can be set here and is true from the start. In the host the ribbon is a WPF
        /// control, whose IsLoaded is read-only and turns true only after the control has been
        /// loaded into a window.
        /// </summary>
        public bool IsLoaded { get; set; } = true;
        public RibbonTab ActiveTab => Tabs.FirstOrDefault(t => t.IsActive);
        public RibbonTab FindTab(string id) => Tabs.FirstOrDefault(t => t.Id == id);
        /// <summary>
        /// Focus does nothing in this stub. On the host's WPF control, Focus tries to move keyboard
        /// focus to the ribbon and reports whether it succeeded.
        /// </summary>
        public void Focus() { }

        public void ShowContextualTab(RibbonTab tab, bool merge, bool activate)
        {
            tab.IsVisible = true;
            if (activate) tab.IsActive = true;
        }

        public void HideContextualTab(RibbonTab tab)
        {
            if (tab != null) tab.IsVisible = false;
        }
    }

    public class RibbonItemToolTipEventArgs : EventArgs
    {
        public RibbonItem Item { get; set; }
        public bool IsFirstTime { get; set; }
    }

    public static class ComponentManager
    {
        public static RibbonControl Ribbon => Autodesk.AutoCAD.Ribbon.RibbonServices.RibbonPaletteSet?.RibbonControl;
        public static Autodesk.Internal.InfoCenter.PaletteMgr InfoCenterPaletteManager { get; set; } = new Autodesk.Internal.InfoCenter.PaletteMgr();
        public static event EventHandler<Autodesk.Internal.Windows.RibbonItemExecutedEventArgs> ItemExecuted;
        public static event EventHandler ToolTipOpened;

        /// <summary>The host runs an item: its command runs, then ItemExecuted is raised.</summary>
        public static void ExecuteItem(RibbonItem item, Autodesk.Internal.Windows.RibbonItemHost host)
        {
            if (item.CommandHandler != null && item.CommandHandler.CanExecute(item)) item.CommandHandler.Execute(item);
            ItemExecuted?.Invoke(null, new Autodesk.Internal.Windows.RibbonItemExecutedEventArgs { Item = item, ItemHost = host });
        }

        /// <summary>The host opens an item's tooltip.</summary>
        public static void OpenToolTip(RibbonItem item, bool isFirstTime) =>
            ToolTipOpened?.Invoke(new Autodesk.Internal.Windows.ToolTip { Content = item.ToolTip },
                new RibbonItemToolTipEventArgs { Item = item, IsFirstTime = isFirstTime });
    }

    /// <summary>The "do not show again" choices of dialogs and balloons, by id.</summary>
    public class HideableDialogSettings
    {
        public string Id { get; set; }
        public string Title { get; set; }
        public string Category { get; set; }
        public string Application { get; set; }
        public int Result { get; set; }
    }

    public class HideableDialogSettingsCollection
    {
        private readonly Dictionary<string, HideableDialogSettings> _items = new Dictionary<string, HideableDialogSettings>();
        public bool ContainsKey(string id) => _items.ContainsKey(id);
        public int GetResult(string id) => _items[id].Result;
        public void SetResult(string id, int result) => _items[id].Result = result;
        public void Add(HideableDialogSettings settings) => _items[settings.Id] = settings;
    }

    public static class TaskDialog
    {
        public static HideableDialogSettingsCollection HideableDialogSettingsDictionary { get; } = new HideableDialogSettingsCollection();
    }
}

namespace Autodesk.Windows.Themes
{
    public static class ThemeManager { public static object ImageSources { get; } = new object(); }
}

namespace Autodesk.Windows.Media
{
    /// <summary>An image read from a uri.</summary>
    public class AdaptiveBitmap : System.Windows.Media.Imaging.BitmapSource
    {
        private readonly System.Windows.Media.Imaging.BitmapImage _image;
        public AdaptiveBitmap(Uri uri) { _image = new System.Windows.Media.Imaging.BitmapImage(uri); }
        public override int PixelWidth => _image.PixelWidth;
        public override int PixelHeight => _image.PixelHeight;
        public override double DpiX => _image.DpiX;
        public override double DpiY => _image.DpiY;
        public override System.Windows.Media.PixelFormat Format => _image.Format;
        public override System.Windows.Media.Imaging.BitmapPalette Palette => _image.Palette;
        public override void CopyPixels(System.Windows.Int32Rect rect, Array pixels, int stride, int offset) => _image.CopyPixels(rect, pixels, stride, offset);
        protected override System.Windows.Freezable CreateInstanceCore() => new AdaptiveBitmap(_image.UriSource);
    }
}

namespace Autodesk.Internal.Windows
{
    public enum RibbonItemHost { RibbonTab, QuickAccessToolbar, ContextMenu }

    public class RibbonItemExecutedEventArgs : EventArgs
    {
        public Autodesk.Windows.RibbonItem Item { get; set; }
        public RibbonItemHost ItemHost { get; set; }
    }

    public class ToolTip { public object Content { get; set; } }
}

namespace Autodesk.Private.InfoCenter
{
    public class BalloonFunctionClickedEventArgs : EventArgs { public string MessageId { get; set; } }
    public delegate void BalloonFunctionClickedEventHandler(object sender, BalloonFunctionClickedEventArgs e);
}

namespace Autodesk.Internal.InfoCenter
{
    using Autodesk.Private.InfoCenter;

    /// <summary>Shows balloons, reported to the host, which can click a balloon's action.</summary>
    public class PaletteMgr
    {
        private readonly Dictionary<string, BalloonFunctionClickedEventHandler> _open = new Dictionary<string, BalloonFunctionClickedEventHandler>();
        public static Action<string> Report = _ => { };

        public void ShowBalloon(string msgId, string appName, string title, string mainMsg, string action, BalloonFunctionClickedEventHandler handler)
        {
            _open[msgId] = handler;
            Report($"balloon {msgId}: {title} - {mainMsg} [{action}]");
        }

        public void ShowBalloon(string msgId, string appName, string title, System.Windows.UIElement content) => Report($"balloon {msgId}: {title}");
        public void CloseBalloon(string msgId) => _open.Remove(msgId);

        public void ClickAction(string msgId)
        {
            if (_open.TryGetValue(msgId, out var handler)) handler(this, new BalloonFunctionClickedEventArgs { MessageId = msgId });
        }
    }
}
