/*
 * Holds the add-in's shared UI flags and the rehab corridor, baseline and region names as
 * observable properties. Every setter writes through Set, which compares old and new values with
 * object.Equals and fills in the property name from the caller.
 * RegCorridorSectionEditorDataChanged copies the corridor section editor's IsShowPreviewPanel into
 * IsShowSectionEditPreviewPanel. On its first call only, it also subscribes to that editor's
 * PropertyChanged, so later editor changes keep flowing into this object and on to its own
 * listeners.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Autodesk.Civil.UIWindows.Data
{
    /// <summary>
    /// UI state shared by the ribbon, its bindings and the panels of every tab. Each property raises
    /// PropertyChanged only when its value really changes.
    /// </summary>
    public class CommonProperties : INotifyPropertyChanged
    {
        private bool mIsEditGeometryPanelVisible;
        private bool mIsEditElevationsPanelVisible;
        private bool mIsCorridorSectionParamEditorActive;
        private bool mIsCorridorSectionViewForRehab;
        private bool mIsShowSectionEditPreviewPanel;
        /// <summary>
        /// The three rehab names start as empty strings, not null, so bindings read "" until
        /// something sets them; assigning null afterwards still counts as a change and raises
        /// PropertyChanged.
        /// </summary>
        private string mRehabCorridorName = "";
        private string mRehabBaselineName = "";
        private string mRehabRegionName = "";
        /// <summary>
        /// IsCivil3D is the only flag that starts true; all the other flags start false.
        /// </summary>
        private bool mIsCivil3D = true;
        private bool mIsInstalled_HHStormSewers;
        private bool mIsInstalled_HHHydrographs;
        private bool mIsInstalled_HHExpress;
        /// <summary>
        /// Not exposed as a property: it only keeps RegCorridorSectionEditorDataChanged from
        /// subscribing twice, and nothing resets it, so once the handler is added it stays
        /// attached.
        /// </summary>
        private bool mCorridorSectionEditorDataRegistered;

        public bool IsEditGeometryPanelVisible { get => mIsEditGeometryPanelVisible; set => Set(ref mIsEditGeometryPanelVisible, value); }
        public bool IsEditElevationsPanelVisible { get => mIsEditElevationsPanelVisible; set => Set(ref mIsEditElevationsPanelVisible, value); }
        public bool IsCorridorSectionParamEditorActive { get => mIsCorridorSectionParamEditorActive; set => Set(ref mIsCorridorSectionParamEditorActive, value); }
        public bool IsCorridorSectionViewForRehab { get => mIsCorridorSectionViewForRehab; set => Set(ref mIsCorridorSectionViewForRehab, value); }
        public bool IsShowSectionEditPreviewPanel { get => mIsShowSectionEditPreviewPanel; set => Set(ref mIsShowSectionEditPreviewPanel, value); }
        public string RehabCorridorName { get => mRehabCorridorName; set => Set(ref mRehabCorridorName, value); }
        public string RehabBaselineName { get => mRehabBaselineName; set => Set(ref mRehabBaselineName, value); }
        public string RehabRegionName { get => mRehabRegionName; set => Set(ref mRehabRegionName, value); }
        public bool IsCivil3D { get => mIsCivil3D; set => Set(ref mIsCivil3D, value); }
        public bool IsInstalled_HHStormSewers { get => mIsInstalled_HHStormSewers; set => Set(ref mIsInstalled_HHStormSewers, value); }
        public bool IsInstalled_HHHydrographs { get => mIsInstalled_HHHydrographs; set => Set(ref mIsInstalled_HHHydrographs, value); }
        public bool IsInstalled_HHExpress { get => mIsInstalled_HHExpress; set => Set(ref mIsInstalled_HHExpress, value); }

        /// <summary>
        /// Starts mirroring the corridor section editor's preview-panel setting into
        /// IsShowSectionEditPreviewPanel. Repeated calls register only once.
        /// </summary>
        public void RegCorridorSectionEditorDataChanged()
        {
            var editorData = AeccUiMgd.Roadway.CorridorSectionEditorData.Instance();
            // Copied on every call, before the guard, so a repeated call resyncs the flag even
            // when the handler is already attached; the setter raises PropertyChanged only if the
            // copied value differs.
            IsShowSectionEditPreviewPanel = editorData.IsShowPreviewPanel;
            if (mCorridorSectionEditorDataRegistered)
                return;
            // The lambda captures the editorData fetched on this first call, so if a later call
            // gets a different object from Instance(), that object is copied once but not listened
            // to.
            editorData.PropertyChanged += (sender, e) =>
            {
                // Changes to any other editor property are ignored; the name must match the
                // editor's property name exactly, because string == compares ordinally.
                if (e.PropertyName == "IsShowPreviewPanel")
                    IsShowSectionEditPreviewPanel = editorData.IsShowPreviewPanel;
            };
            mCorridorSectionEditorDataRegistered = true;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName makes propertyName the calling property's name, e.g.
        /// "RehabCorridorName" when called from that setter, which is the name bindings listen for.
        /// Equals(object, object) compares strings and boxed bools by value, so setting
        /// RehabCorridorName to "A" twice raises one event.
        /// </summary>
        private void Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (Equals(field, value))
                return;
            field = value;
            // The field is written before the event fires, so handlers that read the property see
            // the new value.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
