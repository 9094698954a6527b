/*
 * Sets the enabled state, macros and sizes of items on Civil 3D context ribbon tabs, and builds
 * new ribbon buttons and menu items. Each On...Activated handler reads the current selection
 * through getCurrentSelectionSet or a helper built on it. It turns that selection into boolean
 * flags, finds items on the given tab by id, and writes IsEnabled or Macro on each one it finds;
 * lookups that return null are skipped. The label handler first takes defaults from
 * LabelSelectionProperties, then overrides them for group, boundary segment, homogeneous or mixed
 * selections, and finally applies them all to one panel. AddRibbonButton and InsertRibbonButton
 * both go through CreateRibbonButton, which binds its images either to ThemeManager resources in
 * c3d.dll or to ObservableThemedResourceImageSource.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.Civil.ApplicationServices;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Ribbon;
using Autodesk.Civil.DatabaseServices;
using Autodesk.Windows;
using Autodesk.Civil.APDataTarget.AeccUiMgd;
using Autodesk.Civil.Windows;
using Application = Autodesk.AutoCAD.ApplicationServices.Application;
using AcadApp = Autodesk.AutoCAD.ApplicationServices.Application;

namespace Autodesk.Civil.UIWindows
{
    /// <summary>
    /// This class has the helper function to assist with ribbon tab and panel manipluation.
    /// </summary>
    public partial class RibbonServices
    {
        #region The Ribbon Event Handling fucntions.

        /// <summary>
        /// Works out which buttons on the labels modify panel are usable for the current label
        /// selection and writes that state to the panel. IsLabelSelection fills the four ref
        /// values. If it returns false, nothing here runs, so the buttons keep whatever state they
        /// had before. Otherwise the flags start from LabelSelectionProperties and are then
        /// overridden by exactly one of four branches: group label, boundary segment label,
        /// homogeneous selection, or mixed selection.
        /// </summary>
        private static void OnLabelsContextTabActivated(RibbonTab tab)
        {
            // These defaults are passed by ref, so IsLabelSelection can overwrite them. Any value
            // it leaves untouched stays as set here.
            bool groupLabel = true;
            bool homogeneousSelection = true;
            bool singleSelection = true;
            LabelType lType = default(LabelType);
            string labelTypeName = "";
            if (IsLabelSelection(ref homogeneousSelection, ref singleSelection, ref groupLabel, ref lType, ref labelTypeName))
            {

                // Only boundary segment line and curve labels take the field-edit branch below,
                // and only when groupLabel is false.
                bool isEditLabelFieldEnabled = false;
                if (lType == LabelType.BoundarySegmentLineLabel
                    || lType == LabelType.BoundarySegmentCurveLabel)
                {
                    isEditLabelFieldEnabled = true;
                }


                // Group edit and group reset start enabled, but every branch below either sets
                // them false or replaces them. After the branching they can only be true for a
                // homogeneous group selection whose type is in one of the listed families.
                bool isEditLabelsEnabled = true;
                bool isResetLabelsEnabled = true;


                // The selection properties are read once from the current selection set. They
                // supply the per-command defaults that the branches below may override.
                LabelSelectionProperties lProp = LabelSelectionProperties.Instance(getCurrentSelectionSet());

                // Edit properties is not a selection property; it starts on. Only the group
                // branch, the multiple boundary segment branch and the mixed branch clear it.
                bool isEditLabelPropertiesEnabled = true;
                bool isFlipLabelEnabled = lProp.FlipLabel;
                bool isReverseLabelEnabled = lProp.ReverseLabel;
                bool isResetEnabled = lProp.ResetLabel;
                bool isToggleEnabled = lProp.ToggleLabelPin;
                bool isEditLabelTextEnabled = lProp.EditLabelText;
                bool isClearLabelTextEnabled = lProp.ClearLabelText;
                bool isRenumberParcelLabelEnabled = lProp.TagLabel;
                bool isLeaderEnabled = lProp.Leader;
                bool isLeaderTailEnabled = lProp.LeaderTail;
                bool isMultileaderClearTextEnabled = lProp.ClearMultiLabelText;

                // Empty unless a group family is matched below. Both values are always written to
                // the AECC_EditLabelGroup button, so any other selection leaves that button with
                // an empty macro and macro id.
                String editLabelGroupMacroId = "";
                String editLabelGroupMacro = "";
                // Always written to the AECC_ResetLabelGroup button. The family switch can replace
                // the macro, for view frame and match line labels, but it never changes the macro
                // id.
                String resetLabelGroupMacroId = "AECC_ResetLabelGroup";
                String resetLabelGroupMacro = "^C^C_AeccResetGroupLabels";


                // When groupLabel is set, flip, reverse, pin toggle and clear text are forced on
                // whatever the selection properties said. Edit properties is forced off.
                if (groupLabel)
                {
                    isEditLabelPropertiesEnabled = false;
                    isFlipLabelEnabled = true;
                    isReverseLabelEnabled = true;
                    isToggleEnabled = true;
                    isClearLabelTextEnabled = true;

                    // Group edit and group reset are only offered for a selection of one label
                    // type from a known family. Each family supplies its own edit macro, and view
                    // frame and match line labels also get their own reset macro.
                    if (homogeneousSelection)
                    {
                        // The local flag decides both group edit and group reset. For example,
                        // AlignmentStationLabel sets it true and selects the alignment edit macro.
                        // A type with no listed case falls to default: both buttons are disabled
                        // and the edit macro stays empty.
                        bool editLabelsEnabled = false;
                        switch (lType)
                        {
                            case LabelType.AlignmentStationLabel:
                            case LabelType.AlignmentStationOffsetLabel:
                            case LabelType.AlignmentRadiusLabel:
                            case LabelType.AlignmentSuperelevationLabel:
                            case LabelType.AlignmentPITableLabel:
                            case LabelType.AlignmentSuperTableLabel:
                            case LabelType.AlignmentAreaLabel:
                            case LabelType.AlignmentCurveTable:
                                editLabelsEnabled = true;
                                editLabelGroupMacroId = "AECC_EditAlignmentLabels";
                                editLabelGroupMacro = "^C^C_AeccEditAlignmentLabels";
                                resetLabelGroupMacro = "^C^C_AeccResetGroupLabels";
                                break;

                            case LabelType.ProfileCurveDataLabel:
                            case LabelType.ProfilePViGridLabel:
                            case LabelType.ProfileGradeLabel:
                            case LabelType.ProfileStationLabel:
                            case LabelType.ProfileElevationLabel:
                            case LabelType.ProfileRadiusLabel:
                            case LabelType.ProfileCurveLengthLabel:
                                editLabelsEnabled = true;
                                editLabelGroupMacroId = "AECC_EditProfileLabels";
                                editLabelGroupMacro = "^C^C_AeccEditProfileLabels";
                                resetLabelGroupMacro = "^C^C_AeccResetGroupLabels";
                                break;
                            case LabelType.SectionStationLabel:
                            case LabelType.SectionElevationLabel:
                            case LabelType.SectionOffsetLabel:
                            case LabelType.SectionGradeLabel:
                            case LabelType.SectionTitleLabel:
                                editLabelsEnabled = true;
                                editLabelGroupMacroId = "AECC_EditSectionLabels";
                                editLabelGroupMacro = "^C^C_AeccEditSectionLabels";
                                resetLabelGroupMacro = "^C^C_AeccResetGroupLabels";
                                break;
                            case LabelType.SampleLineStationLabel:
                                editLabelsEnabled = true;
                                editLabelGroupMacroId = "AECC_EditSampleLineLabels";
                                editLabelGroupMacro = "^C^C_AeccEditSampleLineLabels";
                                resetLabelGroupMacro = "^C^C_AeccResetGroupLabels";
                                break;
                            case LabelType.ViewFrameStationLabel:
                                editLabelsEnabled = true;
                                editLabelGroupMacroId = "AECC_EditViewFrameLabels";
                                editLabelGroupMacro = "^C^C_AeccEditViewFrameLabels";
                                resetLabelGroupMacro = "^C^C_AeccResetViewFrameLabels";
                                break;
                            case LabelType.MatchLineStationLabel:
                                editLabelsEnabled = true;
                                editLabelGroupMacroId = "AECC_EditMatchLineLabels";
                                editLabelGroupMacro = "^C^C_AeccEditMatchLineLabels";
                                resetLabelGroupMacro = "^C^C_AeccResetMatchLineLabels";
                                break;
                            default:
                                editLabelsEnabled = false;
                                break;
                        }
                        // Edit and reset share one flag, so a group family that can be edited can
                        // always be reset as well, and the reverse.
                        isEditLabelsEnabled = editLabelsEnabled;
                        isResetLabelsEnabled = editLabelsEnabled;
                    }
                    else
                    {
                        // A group selection of mixed label types offers neither group edit nor
                        // group reset. The macros keep their initial values.
                        isEditLabelsEnabled = false;
                        isEditLabelsEnabled = false;
                        isResetLabelsEnabled = false;
                    }
                }
                else if (isEditLabelFieldEnabled)
                {
                    // For a single selection, reset is tied to the pin-toggle state, so Reset Text
                    // is only available when the pin toggle is.
                    if (singleSelection)
                    {
                        isEditLabelsEnabled = false;
                        isFlipLabelEnabled = false;
                        isReverseLabelEnabled = false;
                        isResetEnabled = isToggleEnabled; // Note: this is because we want to enable
                                                          // Reset text only for multileaders
                        isResetLabelsEnabled = false;
                        // Clear text is forced on for a single boundary segment label, even if the
                        // selection properties said otherwise. Edit text, edit properties and
                        // renumber keep their property values.
                        isClearLabelTextEnabled = true;
                    }
                    else
                    {
                        // A multiple selection whose first label is a boundary segment label
                        // disables every button. The Renumber Tags state from the selection
                        // properties is overridden here as well.
                        isEditLabelPropertiesEnabled = false; // This is because Labels have one continuous menu
                        isEditLabelsEnabled = false;
                        isEditLabelTextEnabled = false;
                        isClearLabelTextEnabled = false;
                        isFlipLabelEnabled = false;
                        isReverseLabelEnabled = false;
                        isToggleEnabled = false;
                        isResetLabelsEnabled = false;
                        isResetEnabled = false;
                        isRenumberParcelLabelEnabled = false;
                    }
                }
                else if (homogeneousSelection)
                {
                    // Single partially selected Multileader
                    isEditLabelsEnabled = false;
                    // Only group edit and group reset are turned off here. Flip, reverse, pin,
                    // reset text, clear text and renumber keep the values from the selection
                    // properties.
                    isResetLabelsEnabled = false;
                }
                else  /* We have a mix selection */
                {
                    // A mixed selection disables every button that is applied below; only the
                    // split button, edit and text states were open to the property defaults.
                    isEditLabelPropertiesEnabled = false;
                    isEditLabelsEnabled = false;
                    isEditLabelTextEnabled = false;
                    isClearLabelTextEnabled = false;
                    isFlipLabelEnabled = false;
                    isReverseLabelEnabled = false;
                    isToggleEnabled = false;
                    isResetLabelsEnabled = false;
                    isResetEnabled = false;
                    isRenumberParcelLabelEnabled = false;
                }

                // Every button handled here lives on this one panel. If the panel is not on the
                // tab, no state is written. Each lookup uses FindItem followed by an "as" cast, so
                // an item that is missing or of another type is silently skipped.
                RibbonPanel labelsPanel = tab.FindPanel("ID_PanelContextLabelsModify");

                RibbonItem tempItem;


                // Edit Group split button
                if (labelsPanel != null)
                {
                    // Only the split button's own IsEnabled is set. Its child items are not
                    // touched individually.
                    tempItem = labelsPanel.FindItem("ID_EditLabelPropertiesSplitButton");
                    if (tempItem != null)
                    {
                        RibbonSplitButton editLabelPropertiesSplitButton = tempItem as RibbonSplitButton;

                        if (editLabelPropertiesSplitButton != null)
                        {
                            editLabelPropertiesSplitButton.IsEnabled = isEditLabelPropertiesEnabled;
                        }
                    }

                    // The enabled state, menu macro id and macro are written together, so the
                    // button runs the family command chosen above. In an AutoCAD macro each ^C
                    // cancels any active command before the named command starts.
                    tempItem = labelsPanel.FindItem("AECC_EditLabelGroup");
                    if (tempItem != null)
                    {
                        RibbonCommandButton editLabelsButton = tempItem as RibbonCommandButton;
                        if (editLabelsButton != null)
                        {
                            editLabelsButton.IsEnabled = isEditLabelsEnabled;
                            editLabelsButton.MenuMacroId = editLabelGroupMacroId;
                            editLabelsButton.Macro = editLabelGroupMacro;
                        }
                    }

                    // Edit text button

                    tempItem = labelsPanel.FindItem("AECC_EditLabelText");
                    if (tempItem != null)
                    {
                        RibbonCommandButton editLabelTextButton = tempItem as RibbonCommandButton;
                        if (editLabelTextButton != null)
                        {
                            editLabelTextButton.IsEnabled = isEditLabelTextEnabled;
                        }
                    }

                    // Clear text button

                    tempItem = labelsPanel.FindItem("AECC_ClearLabelText");
                    if (tempItem != null)
                    {
                        RibbonCommandButton clearLabelTextButton = tempItem as RibbonCommandButton;
                        if (clearLabelTextButton != null)
                        {
                            clearLabelTextButton.IsEnabled = isClearLabelTextEnabled;
                        }
                    }


                    // Flip and reverse are forced on for group selections and forced off for
                    // boundary segment and mixed selections. Otherwise they follow the properties.
                    tempItem = labelsPanel.FindItem("AECC_FlipLabel");
                    if (tempItem != null)
                    {
                        RibbonCommandButton flipLabelButton = tempItem as RibbonCommandButton;
                        if (flipLabelButton != null)
                        {
                            flipLabelButton.IsEnabled = isFlipLabelEnabled;
                        }
                    }

                    tempItem = labelsPanel.FindItem("AECC_ReverseLabel");
                    if (tempItem != null)
                    {
                        RibbonCommandButton reverseLabelButton = tempItem as RibbonCommandButton;
                        if (reverseLabelButton != null)
                        {
                            reverseLabelButton.IsEnabled = isReverseLabelEnabled;
                        }
                    }

                    // Pin toggle is forced on for group selections. For a single boundary segment
                    // label it also decides reset text, through the assignment made above.
                    tempItem = labelsPanel.FindItem("AECC_ToggleLabelPin");
                    if (tempItem != null)
                    {
                        RibbonCommandButton toggleButton = tempItem as RibbonCommandButton;
                        if (toggleButton != null)
                        {
                            toggleButton.IsEnabled = isToggleEnabled;
                        }
                    }


                    // Unlike group edit, this button keeps the AECC_ResetLabelGroup macro id in
                    // every case. Only its macro changes, and only for view frame and match line
                    // families.
                    tempItem = labelsPanel.FindItem("AECC_ResetLabelGroup");
                    if (tempItem != null)
                    {
                        RibbonCommandButton resetLabelsButton = tempItem as RibbonCommandButton;
                        if (resetLabelsButton != null)
                        {
                            resetLabelsButton.IsEnabled = isResetLabelsEnabled;
                            resetLabelsButton.MenuMacroId = resetLabelGroupMacroId;
                            resetLabelsButton.Macro = resetLabelGroupMacro;
                        }
                    }

                    // Per-label reset, separate from group reset. Its flag starts from the
                    // ResetLabel property and is cleared for multiple boundary segment and mixed
                    // selections.
                    tempItem = labelsPanel.FindItem("AECC_ResetLabel");
                    if (tempItem != null)
                    {
                        RibbonCommandButton resetButton = tempItem as RibbonCommandButton;
                        if (resetButton != null)
                        {
                            resetButton.IsEnabled = isResetEnabled;
                        }
                    }


                    // Renumber tags starts from the TagLabel property and is only ever turned off
                    // by the branches, never forced on.
                    tempItem = labelsPanel.FindItem("AECC_RenumberParcelTags");
                    if (tempItem != null)
                    {
                        RibbonCommandButton renumberParcelTagsButton = tempItem as RibbonCommandButton;
                        if (renumberParcelTagsButton != null)
                        {
                            renumberParcelTagsButton.IsEnabled = isRenumberParcelLabelEnabled;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This function is listeing to the event when subassembly context tab is being activated.
        /// </summary>
        /// <param name="tab">Subassembly context tab.</param>
        private static void OnSubassemblyContextTabActivated(RibbonTab tab)
        {
            //verify selection set
            ObjectIdCollection selectedObjIds = getCurrentSelectionSet();
            //Edit subassembly tags
            RibbonItem tempItem = tab.FindItem("AECC_EditSubassemblyProperties", true);
            if (tempItem != null)
            {
                RibbonButton _subassemblyEditor = tempItem as RibbonButton;
                if (_subassemblyEditor != null)
                {
                    // Editing subassembly properties needs exactly one selected object. An empty
                    // selection or several objects disable it.
                    _subassemblyEditor.IsEnabled = ((selectedObjIds.Count == 1));
                }
            }
            //Copy subassembly
            tempItem = tab.FindItem("AECC_CopySubassemblyTo", true);
            if (tempItem != null)
            {
                RibbonButton _subassemblyEditor = tempItem as RibbonButton;
                if (_subassemblyEditor != null)
                {
                    // Copy, move, flip, merge and clear offset each ask SubassemblyCheckValid with
                    // their own operation type. Their states come from that check, not from the
                    // selection count read here.
                    _subassemblyEditor.IsEnabled = (SubassemblyCheckValid(Autodesk.Civil.AeccUiMgd.Roadway.SubassemblyOperationType.Copy));
                }
            }
            //Move subassembly
            tempItem = tab.FindItem("AECC_MoveSubassemblyTo", true);
            if (tempItem != null)
            {
                RibbonButton _subassemblyEditor = tempItem as RibbonButton;
                if (_subassemblyEditor != null)
                {
                    _subassemblyEditor.IsEnabled = (SubassemblyCheckValid(Autodesk.Civil.AeccUiMgd.Roadway.SubassemblyOperationType.MoveSubassemblyTo));
                }
            }
            //Flip subassembly.
            tempItem = tab.FindItem("AECC_MirrorSubassemblies", true);
            if (tempItem != null)
            {
                RibbonButton _subassemblyEditor = tempItem as RibbonButton;
                if (_subassemblyEditor != null)
                {
                    _subassemblyEditor.IsEnabled = (SubassemblyCheckValid(Autodesk.Civil.AeccUiMgd.Roadway.SubassemblyOperationType.Flip));
                }
            }
            //merge subassembly.
            tempItem = tab.FindItem("AECC_AddSubassemblyToAssembly", true);
            if (tempItem != null)
            {
                RibbonButton _subassemblyEditor = tempItem as RibbonButton;
                if (_subassemblyEditor != null)
                {
                    _subassemblyEditor.IsEnabled = (SubassemblyCheckValid(Autodesk.Civil.AeccUiMgd.Roadway.SubassemblyOperationType.Merge));
                }
            }
            //remove offset from subassembly.
            tempItem = tab.FindItem("AECC_SubassemblyClearOffset", true);
            if (tempItem != null)
            {
                RibbonButton _subassemblyEditor = tempItem as RibbonButton;
                if (_subassemblyEditor != null)
                {
                    _subassemblyEditor.IsEnabled =( SubassemblyCheckValid(Autodesk.Civil.AeccUiMgd.Roadway.SubassemblyOperationType.RemoveOffset) );
                }
            }

            //select Similar subassmeblies
            tempItem = tab.FindItem("AECC_SelectSimilarSA", true);
            if (tempItem != null)
            {
                RibbonButton buton = tempItem as RibbonButton;
                if (buton != null)
                {
                    // Select Similar uses the same single-object rule as the properties editor.
                    buton.IsEnabled = (selectedObjIds.Count == 1);
                }
            }
            //Subassembly offset
            tempItem = tab.FindItem("AECC_RemoveAssemblyOffset", true);
            if (tempItem != null)
            {
                RibbonButton _subassemblyEditor = tempItem as RibbonButton;
                if (_subassemblyEditor != null)
                {
                    // Remove offset uses IsRemoveOffsetEnabled, the same predicate as the assembly
                    // tab handler below, so both tabs show the same state for this button.
                    _subassemblyEditor.IsEnabled = (IsRemoveOffsetEnabled());
                }
            }
        }

        /// <summary>
        /// This function is listeing to the event when assembly context tab is being activated.
        /// </summary>
        /// <param name="tab">Assembly context tab.</param>
        private static void OnAssemblyContextTabActivated(RibbonTab tab)
        {
            //Subassembly offset
            RibbonItem tempItem = tab.FindItem("AECC_RemoveAssemblyOffset", true);
            if (tempItem != null)
            {
                RibbonButton _subassemblyEditor = tempItem as RibbonButton;
                if (_subassemblyEditor != null)
                {
                    // The assembly tab only updates this one button, using the same check as the
                    // subassembly tab.
                    _subassemblyEditor.IsEnabled = (IsRemoveOffsetEnabled());
                }
            }
        }

        #endregion The Ribbon Event Handling functions.

        #region Surface Feature line/Section ribbon tab context action.

        /// <summary>
        /// Picks one object to stand for the selection and reports whether it is a read-only
        /// reference. A common network wins first, then a common pressure network, then the only
        /// selected object. For example, two selected objects with no common network give a null id
        /// and a false result. The result is true only when the chosen object opens as a Civil
        /// Entity and its IsReadOnlyReferenceObject is set.
        /// </summary>
        private static bool IsCurrentSelectionEntReadonlyReference()
        {
            // Starting from Null lets the IsNull test below catch a multi-object selection that
            // has no common network.
            ObjectId selectedId = ObjectId.Null;
            ObjectIdCollection selectedObjIds = getCurrentSelectionSet();
            ObjectId commonJigNetwork = ContextRuleHelpers.FindCommonNetwork(selectedObjIds);
            ObjectId commonPressureNetwork = ContextRuleHelpers.FindCommonPressureNetwork(selectedObjIds);
            // The order of these tests sets the precedence. When objects share a network, the
            // network is checked, not any single object.
            if (commonJigNetwork != ObjectId.Null)
            {
                selectedId = commonJigNetwork;
            }
            else if (commonPressureNetwork != ObjectId.Null)
            {
                selectedId = commonPressureNetwork;
            }
            else if (selectedObjIds.Count == 1)
            {
                selectedId = selectedObjIds[0];
            }

            // An empty selection, or several unrelated objects, returns false before any
            // transaction is started.
            if (selectedId.IsNull)
            {
                return false;
            }

            // This block of code is needed because when we activate the Edit Profile Grid, this function gets
            // invoked. At this point in time, the database may not have a transaction manager. Since the
            // database is created with a TransactionManager, we have to find out if we have a transaction
            // manager before proceeding.
            //
            if (ContextRuleHelpers.HasTransactionManager())
            {
                // The using block disposes the ribbon transaction as soon as the single read is
                // done, including on the early return inside it.
                using (ContextRuleHelpers.RibbonTransaction tr = ContextRuleHelpers.StartRibbonTransaction())
                {
                    // The "as" cast gives null for an object that is not a Civil Entity, and that
                    // case falls through to return false.
                    Autodesk.Civil.DatabaseServices.Entity selEnt = tr.GetObject(selectedId, OpenMode.ForRead, true) as Autodesk.Civil.DatabaseServices.Entity;
                    if (selEnt != null)
                    {
                        return selEnt.IsReadOnlyReferenceObject;
                    }
                }
            }

            // Reached when there is no transaction manager or the object is not a Civil Entity.
            // Both count as not read-only, so the surface buttons stay enabled.
            return false;
        }

        /// <summary>
        /// Specify the enable state of all child items of a specified ribbon split button.
        /// </summary>
        /// <param name="tab">Ribbon tab.</param>
        /// <param name="ribbonSplitButtonId">ribbon split button Id.</param>
        /// <param name="isEnabled">True if the child items should be enabled, false otherwise.</param>
        private static void SetEnableStateForSurfaceRibbonSplitButton(RibbonTab tab, string ribbonSplitButtonId, bool isEnabled)
        {
            // The direct cast throws if the found item is not a split button. A null lookup simply
            // does nothing. Only the children's IsEnabled is set; the split button itself is left
            // as it is.
            RibbonSplitButton ribbonSplitButton = (RibbonSplitButton)tab.FindItem(ribbonSplitButtonId);
            if (ribbonSplitButton != null)
            {
                foreach (RibbonItem item in ribbonSplitButton.Items)
                {
                    item.IsEnabled = isEnabled;
                }
            }
        }

        /// <summary>
        /// This function will handle new surface tin activated.
        /// </summary>
        private static void OnSurfaceTinContextTabActivated(RibbonTab tab)
        {
            // we need to check if this is from referenceLandXML/Dxf
            // if so we have to disable all buttons
            bool isEnabled = !IsCurrentSelectionEntReadonlyReference();

            // the Edit surface panel buttons
            SetEnableStateForSurfaceRibbonSplitButton(tab, "ID_SurfaceModifyEditSurfaceRibbonSplitButton", isEnabled);
            // Both split buttons get the same flag, so a read-only reference surface disables
            // every edit and add-data child. Any other selection enables them all, including items
            // a grid surface had disabled.
            SetEnableStateForSurfaceRibbonSplitButton(tab, "ID_SurfaceModifyAddDataRibbonSplitButton", isEnabled);
        }

        /// <summary>
        /// Reloads reference status only when exactly one object is selected, using that id. With
        /// zero or several objects the tab is left unchanged.
        /// </summary>
        private static void OnSurfaceReferenceTabActivated(RibbonTab tab)
        {
            ObjectIdCollection selSet = getCurrentSelectionSet();
            if (selSet.Count == 1)
            {
                ObjectId selSurfaceId = selSet[0];
                Autodesk.Civil.AeccUiMgd.SurfaceReferenceStatus.CurrentData.Reload(selSurfaceId);
            }
        }

        /// <summary>
        /// This function will handle new surface grid activated.
        /// </summary>
        /// <param name="tab"></param>
        private static void OnSurfaceGridContextTabActivated(RibbonTab tab)
        {
            // Disable command not currently available in Surface Grids
            RibbonSplitButton addDataRibbonSplitButton = (RibbonSplitButton)tab.FindItem("ID_SurfaceModifyAddDataRibbonSplitButton");
            if (addDataRibbonSplitButton != null)
            {
                foreach (RibbonItem item in addDataRibbonSplitButton.Items)
                {
                    // Each child is enabled unless its Id appears in
                    // kSurfaceTabModifyPanelDisableButtonsForAddData; for example, an id that is
                    // in the array makes Array.Exists true, so the item is disabled. Children not
                    // in the list are switched back on, whatever state they had before.
                    item.IsEnabled = !Array.Exists(kSurfaceTabModifyPanelDisableButtonsForAddData, str => item.Id.Equals(str));
                }
            }
            RibbonSplitButton editSurfaceRibbonSplitButton = (RibbonSplitButton)tab.FindItem("ID_SurfaceModifyEditSurfaceRibbonSplitButton");
            if (editSurfaceRibbonSplitButton != null)
            {
                foreach (RibbonItem item in editSurfaceRibbonSplitButton.Items)
                {
                    // Same rule as above, but using the edit surface disable list.
                    item.IsEnabled = !Array.Exists(kSurfaceTabModifyPanelDisableButtonsForEditSurface, str => item.Id.Equals(str));
                }
            }
            // Surface grid additional set-ups
            RibbonPanel surfacePanel = tab.FindPanel("ID_PanelContextSurfaceModify");
            // Points the three point commands at their grid versions by replacing their macros.
            // The TIN handler in this file sets only enabled states, not these macros.
            if (surfacePanel != null)
            {
                RibbonCommandButton addPointButton = (RibbonCommandButton)surfacePanel.FindItem("AECC_AddPointToSurface", true);
                if (addPointButton != null)
                {
                    addPointButton.Macro = "^C^C_AeccAddSurfaceGridPoint";
                }
                RibbonCommandButton deletePointButton = (RibbonCommandButton)surfacePanel.FindItem("AECC_DeletePointFromSurface", true);
                if (deletePointButton != null)
                {
                    deletePointButton.Macro = "^C^C_AeccDeleteSurfaceGridPoint";
                }
                RibbonCommandButton editPointButton = (RibbonCommandButton)surfacePanel.FindItem("AECC_EditSurfacePoint", true);
                if (editPointButton != null)
                {
                    editPointButton.Macro = "^C^C_AeccModifySurfaceGridPoint";
                }
            }
        }

        /// <summary>
        /// This function uses to set the minimum size on a specified ribbon tab.
        /// </summary>
        /// <param name="tab">Ribbon tab.</param>
        private static void OnSetTabItemMinSize(RibbonTab tab)
        {
            // A null tab is ignored. Otherwise every item returned by each panel source's item
            // enumerator gets a minimum width of 60.
            if (tab != null)
            {
                foreach (RibbonPanel panel in tab.Panels)
                {
                    foreach (RibbonItem item in panel.Source.GetItemEnumerator())
                    {
                        item.MinWidth = 60;
                    }
                }
            }
        }
        #endregion Surface Feature line/Section ribbon tab context action.


        #region Single profile view context action.

        /// <summary>
        /// This function is listeing to the event when profile view selecte single context tab is being activated.
        /// </summary>
        private static void OnContextProfileViewSelectSingleTabActivated(RibbonTab tab)
        {
            // Delegates to the ProfileViewBandStatus singleton so it re-evaluates the band
            // auto-update state each time this tab opens.
            Autodesk.Civil.AeccUiMgd.PVUpdateBand.ProfileViewBandStatus.Instance().OnAutoUpdateBandStatusChanged();
        }

        #endregion Single profile view context action.

        #region Ribbon helper

        #region Add Ribbon Button

        /// <summary>
        /// This function can find a RibbonCommandButton with the specified MenuMacroId, and remove it from the panel.
        /// </summary>
        /// <param name="panel">Input panel.</param>
        /// <param name="menuMacroId">Input menuMacroId.</param>
        private static void RemoveRibbonButton(RibbonPanel panel, string menuMacroId)
        {
            // Searches only the top-level items of the panel source for the first command button
            // with this MenuMacroId. If the id occurs more than once, only the first match is
            // removed. If none matches, nothing happens.
            RibbonCommandButton button = panel.Source.Items.FirstOrDefault(
                i => (i is RibbonCommandButton) && (i as RibbonCommandButton).MenuMacroId == menuMacroId)
                as RibbonCommandButton;
            if (button != null)
            {
                panel.Source.Items.Remove(button);
            }
        }

        /// <summary>
        /// Add a large single button into a ribbon with Image defined in c3d.dll.
        /// </summary>
        /// <param name="panel">Ribbon panel.</param>
        /// <param name="uid">Button UID.</param>
        /// <param name="commandParameter">Button command parameter.</param>
        /// <param name="commandAndHelpTopic">The help topic of the specified command.</param>
        /// <param name="smallImage">Resource name of the small image.</param>
        /// <param name="largeImage">Resource name of the large image.</param>
        /// <param name="text"> Button display text.</param>
        /// <param name="title">Tooltip title.</param>
        /// <param name="content">Tooltip content.</param>
        /// <param name="expandedContent">Tooltip expanded content.</param>
        /// <param name="isImageInC3DDLL">True if the button image uses the resource in c3d.dll.</param>
        private static void AddRibbonButton(RibbonPanel panel, string uid, string commandParameter, string commandAndHelpTopic, string smallImage, string largeImage, string text, string title, string content, string expandedContent, bool isImageInC3DDLL = true, bool largeButton = true)
        {
            // The new button is appended after all existing items in the panel source. Passing
            // largeButton false makes it a standard horizontal button.
            RibbonButton button = CreateRibbonButton(uid, commandParameter, commandAndHelpTopic, smallImage, largeImage, text, title, content, expandedContent, isImageInC3DDLL, largeButton);
            panel.Source.Items.Add(button);
        }
        #endregion Add Ribbon Button

        #region InsertRibbonButton

        // Insert method
        // Use this overload to insert a ribbon button into a ribbon panel.
        private static void InsertRibbonButton(RibbonPanel panel, int insertIndex,
            string uid, string commandParameter, string commandAndHelpTopic,
            string smallImage, string largeImage, string text, string title,
            string content, string expandedContent, bool isImageInC3DDLL = true)
        {
            // largeButton is not forwarded, so buttons inserted this way always get
            // CreateRibbonButton's default large, vertical layout.
            RibbonButton button = CreateRibbonButton(uid, commandParameter, commandAndHelpTopic,
                smallImage, largeImage, text, title, content, expandedContent, isImageInC3DDLL);
            // Only an index above the count is clamped. For example, index 9 on a panel with 5
            // items becomes 5, and the button is appended. A negative index is passed through
            // unchanged.
            if (insertIndex > panel.Source.Items.Count)
            {
                insertIndex = panel.Source.Items.Count;
            }
            panel.Source.Items.Insert(insertIndex, button);
        }
        #endregion InsertRibbonButton

        #region Create Ribbon Component

        /// <summary>
        /// Create a ribbon button with trhe specified parameters.
        /// </summary>
        /// <param name="uid">Button UID.</param>
        /// <param name="commandParameter">Button command parameter.</param>
        /// <param name="commandAndHelpTopic">The help topic of the specified command.</param>
        /// <param name="smallImage">Resource name of the small image.</param>
        /// <param name="largeImage">Resource name of the large image.</param>
        /// <param name="text">Button display text.</param>
        /// <param name="tooltipTitle">Tooltip title.</param>
        /// <param name="tooltipContent">Tooltip content.</param>
        /// <param name="tooltipExpandedContent">Tooltip expanded content.</param>
        /// <param name="isImageInC3DDLL">True if the button image uses the resource in c3d.dll.</param>
        /// <param name="largeButton">True if the button should be displayed in largeButton mode.</param>
        /// <returns>The created ribbon button.</returns>
        private static RibbonButton CreateRibbonButton(string uid,
            string commandParameter, string commandAndHelpTopic,
            string smallImage, string largeImage, string text,
            string tooltipTitle, string tooltipContent, string tooltipExpandedContent, bool isImageInC3DDLL = true, bool largeButton = true)
        {
            // Id and UID both take uid, and the button starts large and vertical. The tooltip's
            // Command and HelpTopic both take commandAndHelpTopic, with help always enabled and
            // sourced from TheHelpSource.
            RibbonButton buttonElement = new RibbonButton()
            {
                Id = uid,
                UID = uid,
                Size = RibbonItemSize.Large,
                Orientation = System.Windows.Controls.Orientation.Vertical,
                CommandHandler = new AeccRibbonCommandHandler(),
                CommandParameter = commandParameter,
                Text = text,
                ShowText = true,
                ToolTip = new RibbonToolTip()
                {
                    Title = tooltipTitle,
                    Content = tooltipContent,
                    ExpandedContent = tooltipExpandedContent,
                    Command = commandAndHelpTopic,
                    HelpTopic = commandAndHelpTopic,
                    HelpSource = TheHelpSource,
                    IsHelpEnabled = true
                },
            };
            // Standard mode changes both size and orientation, so the text sits beside a small
            // image instead of under a large one.
            if (!largeButton)
            {
                buttonElement.Size = RibbonItemSize.Standard;
                buttonElement.Orientation = System.Windows.Controls.Orientation.Horizontal;
            }

            if (isImageInC3DDLL)
            {
                System.Windows.Data.Binding smallImageBinding = new System.Windows.Data.Binding()
                {
                    Source = Autodesk.Windows.Themes.ThemeManager.ImageSources,
                    Path = new System.Windows.PropertyPath(string.Format("Images[{0}:///{1}/$10/${2}]", "res", "c3d.dll", smallImage)),
                };
                System.Windows.Data.Binding largeImageBinding = new System.Windows.Data.Binding()
                {
                    Source = Autodesk.Windows.Themes.ThemeManager.ImageSources,
                    Path = new System.Windows.PropertyPath(string.Format("Images[{0}:///{1}/$10/${2}]", "res", "c3d.dll", largeImage)),
                };
                buttonElement.ImageBinding = smallImageBinding;
                buttonElement.LargeImageBinding = largeImageBinding;
            }
            else
            {
                // Otherwise the name is used directly as the indexer key on
                // ObservableThemedResourceImageSource.Instance, with no resource path around it.
                System.Windows.Data.Binding smallImageBinding = new System.Windows.Data.Binding()
                {
                    Source = ObservableThemedResourceImageSource.Instance,
                    Path = new System.Windows.PropertyPath("Images[" + smallImage + "]")
                };
                System.Windows.Data.Binding largeImageBinding = new System.Windows.Data.Binding()
                {
                    Source = ObservableThemedResourceImageSource.Instance,
                    Path = new System.Windows.PropertyPath("Images[" + largeImage + "]")
                };
                buttonElement.ImageBinding = smallImageBinding;
                buttonElement.LargeImageBinding = largeImageBinding;
            }

            return buttonElement;
        }

        /// <summary>
        /// Create a ribbon menu item with the specified parameters.
        /// </summary>
        /// <param name="uid">Button UID.</param>
        /// <param name="commandParameter">Button command parameter.</param>
        /// <param name="commandAndHelpTopic">The help topic of the specified command.</param>
        /// <param name="smallImage">Resource name of the small image.</param>
        /// <param name="largeImage">Resource name of the large image.</param>
        /// <param name="text">Button display text.</param>
        /// <param name="tooltipTitle">Tooltip title.</param>
        /// <param name="tooltipContent">Tooltip content.</param>
        /// <param name="tooltipExpandedContent">Tooltip expanded content.</param>
        /// <param name="isImageInC3DDLL">True if the button image uses the resource in c3d.dll.</param>
        /// <returns>The created ribbon menu item.</returns>
        private static RibbonMenuItem CreateRibbonMenuItem(string uid,
          string commandParameter, string commandAndHelpTopic,
          string smallImage, string largeImage, string text,
          string tooltipTitle, string tooltipContent, string tooltipExpandedContent, bool isImageInC3DDLL = true, bool largeButton = true)
        {
            // Unlike CreateRibbonButton, only UID is set, not Id, and no orientation is given. The
            // size changes only when largeButton is false; otherwise the menu item keeps its
            // default size.
            RibbonMenuItem button = new RibbonMenuItem()
            {
                UID = uid,
                CommandHandler = new AeccRibbonCommandHandler(),
                CommandParameter = commandParameter,
                Text = text,
                ShowText = true,
                ToolTip = new RibbonToolTip()
                {
                    Title = tooltipTitle,
                    Content = tooltipContent,
                    ExpandedContent = tooltipExpandedContent,
                    Command = commandAndHelpTopic,
                    HelpTopic = commandAndHelpTopic,
                    HelpSource = TheHelpSource,
                    IsHelpEnabled = true
                },
            };
            if (!largeButton)
            {
                button.Size = RibbonItemSize.Standard;
            }

            // The image bindings follow the same two rules as in CreateRibbonButton: a c3d.dll
            // resource path when isImageInC3DDLL is true, and a plain indexer key otherwise.
            if (isImageInC3DDLL)
            {
                System.Windows.Data.Binding smallImageBinding = new System.Windows.Data.Binding()
                {
                    Source = Autodesk.Windows.Themes.ThemeManager.ImageSources,
                    Path = new System.Windows.PropertyPath(string.Format("Images[{0}:///{1}/$10/${2}]", "res", "c3d.dll", smallImage)),
                };
                System.Windows.Data.Binding largeImageBinding = new System.Windows.Data.Binding()
                {
                    Source = Autodesk.Windows.Themes.ThemeManager.ImageSources,
                    Path = new System.Windows.PropertyPath(string.Format("Images[{0}:///{1}/$10/${2}]", "res", "c3d.dll", largeImage)),
                };
                button.ImageBinding = smallImageBinding;
                button.LargeImageBinding = largeImageBinding;
            }
            else
            {
                System.Windows.Data.Binding smallImageBinding = new System.Windows.Data.Binding()
                {
                    Source = ObservableThemedResourceImageSource.Instance,
                    Path = new System.Windows.PropertyPath("Images[" + smallImage + "]")
                };
                System.Windows.Data.Binding largeImageBinding = new System.Windows.Data.Binding()
                {
                    Source = ObservableThemedResourceImageSource.Instance,
                    Path = new System.Windows.PropertyPath("Images[" + largeImage + "]")
                };
                button.ImageBinding = smallImageBinding;
                button.LargeImageBinding = largeImageBinding;
            }

            return button;
        }
        #endregion Create Ribbon Component

        #endregion Ribbon helper
    }
}
