// Stand-in for the civil-engineering host's UI data library (drive, surface, corridor section
// editor, pressure layout, label and subassembly rules, cloud references) and the host's ribbon
// customization data. It keeps the host's names; its state is set by the host program or a test.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.Civil.DatabaseServices;
using AcadApp = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace Autodesk.Civil.AeccUiMgd
{
    /// <summary>Base of the UI data objects: a value change raises PropertyChanged.</summary>
    public abstract class UiData : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        protected void Set<T>(ref T field, T value, string name)
        {
            if (Equals(field, value)) return;
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// This stub only records the command and reports it, so nothing changes in the drawing,
        /// whereas the host carries out the layout command.
        /// </summary>
        internal static ObjectId[] Selected() =>
            AcadApp.DocumentManager.MdiActiveDocument?.Editor.SelectImplied().Value?.GetObjectIds() ?? new ObjectId[0];
    }

    public class DriveData : UiData
    {
        public static DriveData CurrentData { get; } = new DriveData();
        private bool _driving;
        public bool Driving { get => _driving; set => Set(ref _driving, value, nameof(Driving)); }
        public void Reload() => Driving = Autodesk.Civil.ApplicationServices.CivilApplication.ActiveDocument?.IsDriveActive ?? false;
        public string ValidateSightDistance(double distance) => distance > 0 ? null : "The sight distance must be greater than zero.";
    }

    /// <summary>Converts values between drawing units and the text the drive toolbar shows.</summary>
    public static class DriveDataUtils
    {
        private const double KmhPerMs = 3.6;

        public static string Convert(string unitsType, double value)
        {
            switch (unitsType)
            {
                case "Speed": return (value * KmhPerMs).ToString("0.##", CultureInfo.InvariantCulture) + " km/h";
                case "Station":
                    var km = Math.Floor(value / 1000);
                    return km.ToString(CultureInfo.InvariantCulture) + "+" + (value - km * 1000).ToString("000.00", CultureInfo.InvariantCulture);
                default: return value.ToString("0.##", CultureInfo.InvariantCulture) + " m";
            }
        }

        public static object ConvertBack(string unitsType, string text)
        {
            var number = new string(text.Trim().TakeWhile(c => char.IsDigit(c) || c == '.' || c == '-' || c == '+').ToArray());
            if (unitsType == "Station")
            {
                var parts = number.Split('+');
                return parts.Length == 2 ? double.Parse(parts[0], CultureInfo.InvariantCulture) * 1000 + double.Parse(parts[1], CultureInfo.InvariantCulture)
                                         : double.Parse(number, CultureInfo.InvariantCulture);
            }
            var value = double.Parse(number, CultureInfo.InvariantCulture);
            return unitsType == "Speed" ? value / KmhPerMs : value;
        }

        public static HashSet<IntPtr> VisualStyles2D { get; } = new HashSet<IntPtr>();
        public static bool IsVisualStyle2D(IntPtr id) => VisualStyles2D.Contains(id);
    }

    public class DriveControlEnabledConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => !(bool)value;
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>The reference state of the surface shown on the data-reference surface tab.</summary>
    public class SurfaceReferenceStatus : UiData
    {
        public static SurfaceReferenceStatus CurrentData { get; } = new SurfaceReferenceStatus();
        private ObjectId _surfaceId;
        public ObjectId SurfaceId { get => _surfaceId; private set => Set(ref _surfaceId, value, nameof(SurfaceId)); }
        public bool IsReference => !SurfaceId.IsNull && ((Autodesk.Civil.DatabaseServices.Entity)SurfaceId.Database.GetObject(SurfaceId)).IsReferenceObject;
        public void Reload(ObjectId surfaceId) => SurfaceId = surfaceId;
        public void RemoveReactor() => SurfaceId = ObjectId.Null;
    }

    /// <summary>Whether the selected surface is locked.</summary>
    public class SurfaceLockedStatus : UiData
    {
        public static SurfaceLockedStatus CurrentData { get; } = new SurfaceLockedStatus();
        private bool _isLocked;
        public bool IsLocked { get => _isLocked; private set => Set(ref _isLocked, value, nameof(IsLocked)); }
        public void Reload() => IsLocked = Selected().Select(id => id.Database.GetObject(id)).OfType<Surface>().Any(s => s.IsLocked);
    }

    public enum ManagedDataReferenceStatus { kUpToDate, kLatestVersion, kOutOfDate }

    public class ManagedAuthMsg
    {
        public ManagedDataReferenceStatus dataReferenceStatus;
        public string fileName;
    }

    public delegate void ReferenceStatusChangedEventHandler(ManagedAuthMsg msg);

    public class AeccReferenceStatusUtils
    {
        private static readonly AeccReferenceStatusUtils s_instance = new AeccReferenceStatusUtils();
        public static AeccReferenceStatusUtils getInstatnce() => s_instance;
        public event ReferenceStatusChangedEventHandler ReferenceStatusChanged;
        public void RaiseReferenceStatusChanged(ManagedAuthMsg msg) => ReferenceStatusChanged?.Invoke(msg);
    }

    /// <summary>The user's cloud authorization: refused unless a test says otherwise.</summary>
    public static class WebServiceUtils
    {
        public static bool Authorized { get; set; }
        public static bool IsC4C3DAuthorized() => Authorized;
    }
}

namespace Autodesk.Civil.AeccUiMgd.Roadway
{
    public enum SubassemblyOperationType { Copy, MoveSubassemblyTo, Flip, Merge, RemoveOffset }

    public class CorridorSectionEditorData : UiData
    {
        private static readonly CorridorSectionEditorData s_instance = new CorridorSectionEditorData();
        public static CorridorSectionEditorData Instance() => s_instance;
        private bool _isShowPreviewPanel;
        public bool IsShowPreviewPanel { get => _isShowPreviewPanel; set => Set(ref _isShowPreviewPanel, value, nameof(IsShowPreviewPanel)); }
    }

    public static class UiCmdSubAssembly
    {
        /// <summary>An operation needs at least one subassembly selected; removing an offset needs one in an assembly.</summary>
        public static bool CheckValid(SubassemblyOperationType op)
        {
            var subs = UiData.Selected().Select(id => id.Database.GetObject(id)).OfType<Subassembly>().ToList();
            return subs.Count > 0 && (op != SubassemblyOperationType.RemoveOffset || subs.All(s => !s.AssemblyId.IsNull));
        }
    }
}

namespace Autodesk.Civil.AeccUiMgd.PressurePipes
{
    public class LayoutListData : UiData
    {
        private ObjectId _networkId;
        private string _networkName = "";
        public ObjectId NetworkId { get => _networkId; set => Set(ref _networkId, value, nameof(NetworkId)); }
        public string NetworkName { get => _networkName; set => Set(ref _networkName, value, nameof(NetworkName)); }
    }

    /// <summary>The pressure network being laid out; commands run against it.</summary>
    public class LayoutData : LayoutListData
    {
        public static LayoutData CurrentData { get; } = new LayoutData();
        public static Action<string> Report = _ => { };
        public List<string> ExecutedCommands { get; } = new List<string>();

        public void Reload() =>
            NetworkName = NetworkId.IsNull ? "" : (NetworkId.Database.GetObject(NetworkId) as Autodesk.Civil.DatabaseServices.Entity)?.Name ?? "";

        public void ExcuteCommand(string command)
        {
            ExecutedCommands.Add(command);
            Report($"layout command {command} on '{NetworkName}'");
        }
    }

    public class PressureListData { public IntPtr Icon { get; set; } }
}

namespace Autodesk.Civil.AeccUiMgd.TrCmd
{
    public class TransparentCmdDataSO
    {
        private static TransparentCmdDataSO s_instance;
        public static TransparentCmdDataSO Instance() => s_instance ??= new TransparentCmdDataSO();
    }

    public class TransparentCmdDataPT
    {
        private static TransparentCmdDataPT s_instance;
        public static TransparentCmdDataPT Instance() => s_instance ??= new TransparentCmdDataPT();
    }
}

namespace Autodesk.Civil.AeccUiMgd.PVUpdateBand
{
    /// <summary>Whether the selected profile view updates its bands automatically.</summary>
    public class ProfileViewBandStatus : UiData
    {
        private static readonly ProfileViewBandStatus s_instance = new ProfileViewBandStatus();
        public static ProfileViewBandStatus Instance() => s_instance;
        private bool _isAutoUpdate;
        public bool IsAutoUpdate { get => _isAutoUpdate; private set => Set(ref _isAutoUpdate, value, nameof(IsAutoUpdate)); }
        public void OnAutoUpdateBandStatusChanged() =>
            IsAutoUpdate = Selected().Select(id => id.Database.GetObject(id)).OfType<ProfileView>().Any(v => v.AutoUpdateBands);
    }
}

namespace Autodesk.Civil.APDataTarget.AeccUiMgd
{
    /// <summary>Which label edits the selected labels allow: an edit is allowed when every label allows it.</summary>
    public class LabelSelectionProperties
    {
        public bool FlipLabel, ReverseLabel, ResetLabel, ToggleLabelPin, EditLabelText, ClearLabelText, TagLabel, Leader, LeaderTail, ClearMultiLabelText;

        public static LabelSelectionProperties Instance(ObjectIdCollection ids)
        {
            var labels = ids.Cast<ObjectId>().Select(id => id.Database.GetObject(id)).OfType<LabelBase>().ToList();
            var result = new LabelSelectionProperties();
            foreach (var field in typeof(LabelSelectionProperties).GetFields())
                field.SetValue(result, labels.All(l => (bool)typeof(LabelBase).GetProperty(field.Name).GetValue(l)));
            return result;
        }
    }
}

namespace Autodesk.Aec.UI.Ribbon
{
    /// <summary>Reads a command-driven value as a boolean.</summary>
    public class CommandDrivenValueToBooleanConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => System.Convert.ToInt32(value) != 0;
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => (bool)value ? 1 : 0;
    }
}

namespace Autodesk.AutoCAD.Customization
{
    public class WSRibbonPanelSourceReference
    {
        [System.Xml.Serialization.XmlAttribute] public string PanelId { get; set; }
        [System.Xml.Serialization.XmlAttribute] public bool Show { get; set; } = true;
    }

    public class WSRibbonTabSourceReference
    {
        [System.Xml.Serialization.XmlAttribute] public string TabId { get; set; }
        public List<WSRibbonPanelSourceReference> Panels { get; set; } = new List<WSRibbonPanelSourceReference>();
    }

    public class WSRibbonRoot
    {
        public List<WSRibbonTabSourceReference> WorkspaceTabs { get; set; } = new List<WSRibbonTabSourceReference>();
    }
}

namespace Autodesk.AutoCAD.Internal.Windows
{
    /// <summary>The workspaces' ribbon data, as XML by root name and workspace name.</summary>
    public static class RibbonData
    {
        public static Dictionary<string, string> Workspaces { get; } = new Dictionary<string, string>();
        public static string LoadXml(string rootName, string workspace) =>
            Workspaces.TryGetValue(rootName + "/" + workspace, out var xml) ? xml : null;
    }

    public static class RibbonUtil
    {
        public static Autodesk.AutoCAD.Customization.WSRibbonRoot ReadRibbonWorkspaceData(string xml) =>
            (Autodesk.AutoCAD.Customization.WSRibbonRoot)new System.Xml.Serialization.XmlSerializer(typeof(Autodesk.AutoCAD.Customization.WSRibbonRoot))
                .Deserialize(new System.IO.StringReader(xml));
    }

    public class CommandToolTipSetting
    {
        public static CommandToolTipSetting Instance { get; set; }
        public bool ShowExtendedContent { get; set; }
    }
}
