// Stand-in for the civil-engineering host libraries: the object model of the drawing, the
// selection rules, the UI data objects, telemetry, logging and the cloud-drive connector.
// It keeps the host's names. Its state is set by the host program or by a test.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.Civil.DatabaseServices;
using AcadApp = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace Autodesk.Civil
{
    public class CivilException : Exception { }

    /// <summary>Runs a ribbon button's command parameter as a command line in the active drawing.</summary>
    public class AeccRibbonCommandHandler : System.Windows.Input.ICommand
    {
        public static Action<string> Report = _ => { };
        public event EventHandler CanExecuteChanged;
        public bool CanExecute(object parameter) => true;
        /// <summary>
        /// Nothing runs here: Execute only passes the item's CommandParameter, or a string
        /// parameter itself, to Report; CanExecute is always true and CanExecuteChanged is never
        /// raised.
        /// </summary>
        public void Execute(object parameter) => Report((parameter as Autodesk.Windows.RibbonItem)?.CommandParameter as string ?? parameter as string);
    }
}

namespace Autodesk.Civil.DatabaseServices
{
    public enum LabelType
    {
        Unknown, AlignmentAreaLabel, AlignmentCurveTable, AlignmentPITableLabel, AlignmentRadiusLabel, AlignmentStationLabel,
        AlignmentStationOffsetLabel, AlignmentSuperTableLabel, AlignmentSuperelevationLabel, BoundarySegmentCurveLabel,
        BoundarySegmentLineLabel, MatchLineStationLabel, ProfileCurveDataLabel, ProfileCurveLengthLabel, ProfileElevationLabel,
        ProfileGradeLabel, ProfilePViGridLabel, ProfileRadiusLabel, ProfileStationLabel, SampleLineStationLabel,
        SectionElevationLabel, SectionGradeLabel, SectionOffsetLabel, SectionStationLabel, SectionTitleLabel, ViewFrameStationLabel
    }

    public enum AlignmentType { Centerline, Offset, Curb, Rail, Miscellaneous }

    public class Entity : Autodesk.AutoCAD.DatabaseServices.Entity
    {
        private string _name = "";
        /// <summary>An object whose name cannot be read (NameError set) throws, as the host does.</summary>
        public string NameError { get; set; }
        public string Name
        {
            get => NameError == null ? _name : throw new InvalidOperationException(NameError);
            set => _name = value;
        }
        public bool IsReferenceObject { get; set; }
        public bool IsReadOnlyReferenceObject { get; set; }
    }

    /// <summary>A label; the edit flags say which label edits the selection allows.</summary>
    public class LabelBase : Entity
    {
        public LabelType LabelType { get; set; }
        public string DisplayName { get; set; } = "";
        public bool FlipLabel { get; set; } = true;
        public bool ReverseLabel { get; set; } = true;
        public bool ResetLabel { get; set; } = true;
        public bool ToggleLabelPin { get; set; } = true;
        public bool EditLabelText { get; set; } = true;
        public bool ClearLabelText { get; set; } = true;
        public bool TagLabel { get; set; } = true;
        public bool Leader { get; set; } = true;
        public bool LeaderTail { get; set; } = true;
        public bool ClearMultiLabelText { get; set; } = true;
    }

    public class Label : LabelBase { }
    public class LabelGroup : LabelBase { }
    public class ProfileBandLabelGroup : LabelGroup { public ObjectId FeatureId { get; set; } }
    public class SectionBandLabelGroup : LabelGroup { public ObjectId FeatureId { get; set; } }

    public class Alignment : Entity
    {
        public AlignmentType AlignmentType { get; set; }
        public bool IsConnectedAlignment { get; set; }
        public bool HasRoundabout { get; set; }
        public ObjectId IntersectionId { get; set; }
    }

    public class Profile : Entity { public ObjectId IntersectionId { get; set; } }
    public class ProfileView : Entity { public bool AutoUpdateBands { get; set; } }
    public class SectionView : Entity { }
    public class ProfileCrossing : Entity { }
    public class PointCloud : Entity { }
    public class Intersection : Entity { }
    public class SampleLineGroup : Entity { }
    public class SampleLine : Entity { public ObjectId GroupId { get; set; } }
    public class CogoPoint : Entity
    {
        public bool IsSurveyPoint { get; set; }
        public uint PointNumber { get; set; }
        public string PointName { get; set; } = "";
    }
    public class Surface : Entity { public bool IsLocked { get; set; } }
    public class TinSurface : Surface { }
    public class GridSurface : Surface { }
    public class FeatureLine : Entity { }
    public class AutoFeatureLine : Entity { }
    public class Pond : Entity { }

    public class Network : Entity { }
    public class Part : Entity { public ObjectId NetworkId { get; set; } }
    public class Pipe : Part { }
    public class Structure : Part { }
    public class PressurePipeNetwork : Entity
    {
        public bool IsEmpty { get; set; }
        public bool HasPipeRun { get; set; }
    }
    public class PressurePart : Entity { public ObjectId NetworkId { get; set; } }
    public class PressurePipe : PressurePart { }
    public class PressureFitting : PressurePart { }
    public class PressureAppurtenance : PressurePart { }

    public class SubassemblyGenerator
    {
        public string ProjectOrAssemblyName { get; set; }
        public string MacroOrClassName { get; set; }
    }

    public class Subassembly : Entity
    {
        public ObjectId AssemblyId { get; set; }
        public SubassemblyGenerator GeometryGenerator { get; } = new SubassemblyGenerator();
    }

    public class AssemblyGroup
    {
        public List<ObjectId> SubassemblyIds { get; } = new List<ObjectId>();
        public ObjectId[] GetSubassemblyIds() => SubassemblyIds.ToArray();
    }

    public class Assembly : Entity
    {
        public List<string> OffsetBaselineNames { get; } = new List<string>();
        public List<AssemblyGroup> Groups { get; } = new List<AssemblyGroup>();
        public string[] GetOffsetBaselineNames() => OffsetBaselineNames.ToArray();
    }

    public class BaselineRegion
    {
        public bool NeedsProcessing { get; set; } = true;
        public ObjectId AssemblyId { get; set; }
    }

    public class Baseline
    {
        public bool NeedsProcessing { get; set; } = true;
        public bool FeatureLineBased { get; set; }
        public bool? IsFeatureLineBased() => FeatureLineBased;
        public List<BaselineRegion> BaselineRegions { get; } = new List<BaselineRegion>();
    }

    public class Corridor : Entity
    {
        public List<Baseline> Baselines { get; } = new List<Baseline>();
        public ObjectId IntersectionId { get; set; }
    }

    /// <summary>Finds the intersection an alignment, profile or corridor belongs to.</summary>
    public static class IntersectionUtil
    {
        public static ObjectId AlignmentIXId(Alignment alignment) => alignment.IntersectionId;
        public static ObjectId ProfileIXId(Profile profile) => profile.IntersectionId;
        public static ObjectId CorridorIXId(ObjectId corridorId) => ((Corridor)corridorId.Database.GetObject(corridorId)).IntersectionId;
    }
}

namespace Autodesk.Civil.Windows
{
    using Autodesk.AutoCAD.Windows.Data;

    /// <summary>The rules the host's contextual ribbon uses to read the selection.</summary>
    public static class ContextRuleHelpers
    {
        public class RibbonTransaction : IDisposable
        {
            private readonly Database _db;
            internal RibbonTransaction(Database db) { _db = db; }
            public DBObject GetObject(ObjectId id, OpenMode mode) => GetObject(id, mode, false);
            public DBObject GetObject(ObjectId id, OpenMode mode, bool openErased)
            {
                if (id.IsNull) throw new Autodesk.AutoCAD.Runtime.Exception("eNullObjectId");
                var obj = id.Database.GetObject(id);
                return obj == null || (obj.IsErased && !openErased) ? throw new Autodesk.AutoCAD.Runtime.Exception("eWasErased") : obj;
            }
            public void Dispose() { }
        }

        private static Autodesk.AutoCAD.ApplicationServices.Document Doc => AcadApp.DocumentManager?.MdiActiveDocument;
        public static bool HasActiveEditor() => Doc != null;
        public static Autodesk.AutoCAD.EditorInput.Editor GetActiveEditor() => Doc?.Editor;
        public static bool HasTransactionManager() => Doc != null;
        public static RibbonTransaction StartRibbonTransaction() => new RibbonTransaction(Doc.Database);

        private static DBObject Open(ObjectId id) => id.IsNull ? null : id.Database.GetObject(id);
        public static bool IsDerivedFrom<T>(ObjectId id) => Open(id) is T;

        private static IEnumerable<DBObject> Objects(Selection selection) => selection.Select(i => Open(i.ObjectId));

        private static ObjectId Common(IEnumerable<ObjectId> networkIds)
        {
            var ids = networkIds.Distinct().ToList();
            return ids.Count == 1 ? ids[0] : ObjectId.Null;
        }

        /// <summary>The gravity network all selected parts belong to, or Null.</summary>
        public static ObjectId FindCommonNetwork(ObjectIdCollection ids)
        {
            var objs = ids.Cast<ObjectId>().Select(Open).ToList();
            return objs.Count > 0 && objs.All(o => o is Part) ? Common(objs.Select(o => ((Part)o).NetworkId)) : ObjectId.Null;
        }

        /// <summary>The pressure network all selected pressure parts belong to, or Null.</summary>
        public static ObjectId FindCommonPressureNetwork(ObjectIdCollection ids)
        {
            var parts = ids.Cast<ObjectId>().Select(Open).OfType<PressurePart>().ToList();
            return parts.Count > 0 ? Common(parts.Select(p => p.NetworkId)) : ObjectId.Null;
        }

        public static bool IsInSamePressureNetwork(Selection selection, bool strict)
        {
            var ids = new ObjectIdCollection();
            foreach (var item in selection) ids.Add(item.ObjectId);
            return !FindCommonPressureNetwork(ids).IsNull;
        }

        public static bool ContainsOnlyLabels(Selection selection) => Objects(selection).All(o => o is LabelBase);

        private static bool IsAlignmentOf(Selection selection, AlignmentType type, bool? curbReturn = null) =>
            selection.Count == 1 && Objects(selection).Single() is Alignment a && a.AlignmentType == type
            && (curbReturn == null || a.IsConnectedAlignment != curbReturn);

        public static bool IsRailAlignment(Selection selection) => IsAlignmentOf(selection, AlignmentType.Rail);
        public static bool IsCenterLineAlignment(Selection selection) => IsAlignmentOf(selection, AlignmentType.Centerline);
        public static bool IsOffsetAlignment(Selection selection) => IsAlignmentOf(selection, AlignmentType.Offset);
        public static bool IsCurbReturnAlignment(Selection selection) => IsAlignmentOf(selection, AlignmentType.Curb);
        public static bool IsMiscAlignment(Selection selection) => IsAlignmentOf(selection, AlignmentType.Miscellaneous);
    }
}

namespace Autodesk.Civil.ApplicationServices
{
    /// <summary>A drawing as the civil layer sees it, with its layout and drive modes.</summary>
    public class CivilDocument
    {
        public bool IsDriveActive { get; set; }
        internal bool PlanLayout, PlanLayoutByPath, ProfileLayout, ProfileLayoutByPath;
    }

    public static class CivilApplication
    {
        private static readonly Dictionary<Autodesk.AutoCAD.ApplicationServices.Document, CivilDocument> Docs =
            new Dictionary<Autodesk.AutoCAD.ApplicationServices.Document, CivilDocument>();

        public static CivilDocument ActiveDocument
        {
            get
            {
                var doc = AcadApp.DocumentManager.MdiActiveDocument;
                if (doc == null) return null;
                return Docs.TryGetValue(doc, out var c) ? c : Docs[doc] = new CivilDocument();
            }
        }
    }

    public static class CivilDocumentPressurePipesExtension
    {
        public static bool IsPressurePlanLayoutActive(this CivilDocument doc) => doc.PlanLayout;
        public static bool IsPressurePlanLayoutByPathActive(this CivilDocument doc) => doc.PlanLayoutByPath;
        public static bool IsPressureProfileLayoutActive(this CivilDocument doc) => doc.ProfileLayout;
        public static bool IsPressureProfileLayoutByPathActive(this CivilDocument doc) => doc.ProfileLayoutByPath;
        public static void SetPressurePlanLayoutActive(CivilDocument doc, bool value) => doc.PlanLayout = value;
        public static void SetPressurePlanLayoutByPathActive(CivilDocument doc, bool value) => doc.PlanLayoutByPath = value;
        public static void SetPressureProfileLayoutActive(CivilDocument doc, bool value) => doc.ProfileLayout = value;
        public static void SetPressureProfileLayoutByPathActive(CivilDocument doc, bool value) => doc.ProfileLayoutByPath = value;
    }
}

namespace Autodesk.Civil.Internal
{
    /// <summary>A usage waypoint; reached ones are kept in Reached and reported to the host.</summary>
    public class AdpWaypoint
    {
        public static List<AdpWaypoint> Reached { get; } = new List<AdpWaypoint>();
        public static Action<AdpWaypoint> Report = _ => { };

        public AdpWaypoint(string name) { Name = name; }
        public string Name { get; }
        public List<KeyValuePair<string, object>> Attributes { get; } = new List<KeyValuePair<string, object>>();
        public object this[string key] => Attributes.FirstOrDefault(a => a.Key == key).Value;

        public void addAttribute(string name, string value, bool isPii) => Attributes.Add(new KeyValuePair<string, object>(name, value));
        public void addAttribute(string name, string value) => addAttribute(name, value, false);
        public void addAttribute(string name, bool value) => Attributes.Add(new KeyValuePair<string, object>(name, value));
        public void addAttribute(string name, double value) => Attributes.Add(new KeyValuePair<string, object>(name, value));
        public void addAttribute(string name, int value) => Attributes.Add(new KeyValuePair<string, object>(name, value));
        public void reached() { Reached.Add(this); Report(this); }
        public override string ToString() => Name + " " + string.Join(" ", Attributes.Select(a => a.Key + "=" + a.Value));
    }
}

namespace Autodesk.Civil.Logging
{
    /// <summary>Appends timestamped lines to a log file.</summary>
    public class FileLogger
    {
        public enum LogType { Debug, Info, Error }
        private readonly string _file;
        public FileLogger(string file) { _file = file; }
        public static string GetLogFile(string name) =>
            Path.Combine(Path.GetTempPath(), string.IsNullOrEmpty(name) ? "civil.log" : name);
        public void Log(LogType type, string message) =>
            File.AppendAllText(_file, $"{DateTime.Now:O} [{type}] {message}{Environment.NewLine}");
    }
}

namespace Autodesk.Civil.DataShortcuts
{
    public static class DataShortcuts
    {
        public static string WorkingFolder { get; set; } = "";
        public static string GetWorkingFolder() => WorkingFolder;
    }
}

namespace AeccDesktopConnector
{
    /// <summary>The cloud drives the connector serves: a path under one of their roots is in a drive.</summary>
    public static class DesktopConnectorDrive
    {
        public static List<string> Roots { get; } = new List<string>();
        public static bool IsFileInDrives(string path) =>
            !string.IsNullOrEmpty(path) && Roots.Any(r => path.StartsWith(r, StringComparison.OrdinalIgnoreCase));
    }

    public class DesktopConnectorApiWrapper
    {
        public static string Version { get; set; } = "";
        public string GetVersion() => Version;
    }

    public class FileOperationsEventArgs : EventArgs
    {
        public string FilePath { get; set; }
        public bool ReadOnly { get; set; }
    }
    public delegate void FileWillOpenEventHandler(FileOperationsEventArgs e);

    /// <summary>File operations of the connector; every instance hears every file about to open.</summary>
    public class FileOperations
    {
        private static event FileWillOpenEventHandler s_fileWillOpen;
        public event FileWillOpenEventHandler FileWillOpen { add => s_fileWillOpen += value; remove => s_fileWillOpen -= value; }
        public static void RaiseFileWillOpen(string path, bool readOnly) =>
            s_fileWillOpen?.Invoke(new FileOperationsEventArgs { FilePath = path, ReadOnly = readOnly });
    }
}

namespace Autodesk.Civil
{
    /// <summary>A proximity entry of the in-canvas tooltips; nothing reads its members.</summary>
    public class AeccProximityData { }
}
