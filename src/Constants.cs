/*
 * Holds string identifiers for ribbon tabs, contextual tabs, panels, split buttons and command
 * buttons, pairs of command ids and menu macro strings, and one integer length limit, all as
 * compile-time constants. Nothing is computed. Any code that compares against these values needs
 * the literal exactly as written, so each value has to be kept character for character. Most
 * values repeat their constant's name. Several differ from the name, and a few constants share a
 * value; the comments below point these out. A const value is copied into the code that uses it
 * when that code is compiled, so changing one means rebuilding everything that refers to it.
 */
namespace Autodesk.Civil.UIWindows;

/// <summary>
/// The class is internal, so its public members are visible only inside this assembly. It holds
/// only const members, so an instance of it would carry no data, and callers refer to members
/// through the class name.
/// </summary>
internal class Constants
{
    /// <summary>
    /// The eight fixed tab ids share the prefix ID_Civil3D and differ only in their final word.
    /// None of these values is a suffix of another, so a suffix comparison such as the one in
    /// TabNotInTabListBoolean tells them apart.
    /// </summary>
    public const string ID_TabHome = "ID_Civil3DHome";

    public const string ID_TabInsert = "ID_Civil3DInsert";

    public const string ID_TabOutput = "ID_Civil3DOutput";

    public const string ID_TabAnnotate = "ID_Civil3DAnnotate";

    public const string ID_TabAnalyze = "ID_Civil3DAnalyze";

    public const string ID_TabModify = "ID_Civil3DModify";

    public const string ID_TabView = "ID_Civil3DView";

    public const string ID_TabManage = "ID_Civil3DManage";

    /// <summary>
    /// The rail tab id does not follow the ID_Civil3D prefix pattern of the tabs above it. Use it
    /// exactly as written.
    /// </summary>
    public const string ID_TabRail = "ID_RailWorkspace_RailTab";

    /// <summary>
    /// The four numbered rail contextual tab ids repeat, in order, the values of
    /// ID_ContextAlignmentSelectSingleRail, ID_ContextAlignmentSelectMultiRail,
    /// ID_ContextRailAlignmentSingleDataReference and ID_ContextRailAlignmentReferenceSelectMulti
    /// further down. If one copy is edited without the other, the two names stop referring to the
    /// same tab.
    /// </summary>
    public const string ID_ContextTabRailAlign1 = "ID_ContextAlignmentSingleRail";

    public const string ID_ContextTabRailAlign2 = "ID_ContextAlignmentRailSelectMulti";

    public const string ID_ContextTabRailAlign3 = "ID_ContextRailAlignmentSingleDataReference";

    public const string ID_ContextTabRailAlign4 = "ID_ContextRailAlignmentReferenceSelectMulti";

    /// <summary>
    /// Contextual tab ids mostly follow the pattern of an object kind followed by NoSelection,
    /// SelectSingle or SelectMulti, so each object kind has one id for each selection state. Some
    /// kinds add variants for data references, offsets or mixed selections.
    /// </summary>
    public const string ID_ContextSurveyNoSelection = "ID_ContextSurveyNoSelection";

    public const string ID_ContextSurveyFigureSelectSingle = "ID_ContextSurveyFigureSelectSingle";

    public const string ID_ContextSurveyFigureSelectMulti = "ID_ContextSurveyFigureSelectMulti";

    public const string ID_ContextSurveyNetworkSelectSingle = "ID_ContextSurveyNetworkSelectSingle";

    public const string ID_ContextSurveyNetworkSelectMulti = "ID_ContextSurveyNetworkSelectMulti";

    public const string ID_ContextCogoPointNoSelection = "ID_ContextCogoPointNoSelection";

    public const string ID_ContextCogoPointSelectSingle = "ID_ContextCogoPointSelectSingle";

    /// <summary>
    /// The survey point id sits among the cogo point ids but has its own distinct value. Single
    /// survey point and single cogo point selections therefore map to different tabs.
    /// </summary>
    public const string ID_ContextSurveyPointSelectSingle = "ID_ContextSurveyPointSelectSingle";

    public const string ID_ContextCogoPointSelectMulti = "ID_ContextCogoPointSelectMulti";

    public const string ID_ContextSurfaceNoSelection = "ID_ContextSurfaceNoSelection";

    /// <summary>
    /// Grid and TIN surfaces each have a plain id and a volume id, giving four separate surface
    /// contexts in addition to the no-selection, data reference and multi-selection ids.
    /// </summary>
    public const string ID_ContextSurfaceGrid = "ID_ContextSurfaceGrid";

    public const string ID_ContextSurfaceGridVolume = "ID_ContextSurfaceGridVolume";

    public const string ID_ContextSurfaceTin = "ID_ContextSurfaceTin";

    public const string ID_ContextSurfaceTinVolume = "ID_ContextSurfaceTinVolume";

    public const string ID_ContextSurfaceDataReference = "ID_ContextSurfaceDataReference";

    public const string ID_ContextSurfaceSelectMulti = "ID_ContextSurfaceSelectMulti";

    public const string ID_ContextParcelNoSelection = "ID_ContextParcelNoSelection";

    public const string ID_ContextParcelSegmentSelectSingle = "ID_ContextParcelSegmentSelectSingle";

    public const string ID_ContextParcelSegmentSelectMulti = "ID_ContextParcelSegmentSelectMulti";

    public const string ID_ContextParcelSelectSingle = "ID_ContextParcelSelectSingle";

    public const string ID_ContextParcelSelectMulti = "ID_ContextParcelSelectMulti";

    public const string ID_ContextFeatureLineNoSelection = "ID_ContextFeatureLineNoSelection";

    public const string ID_ContextFeatureLineSelectSingle = "ID_ContextFeatureLineSelectSingle";

    public const string ID_ContextFeatureLineSelectMulti = "ID_ContextFeatureLineSelectMulti";

    public const string ID_ContextGradingNoSelection = "ID_ContextGradingNoSelection";

    public const string ID_ContextGradingSelectSingle = "ID_ContextGradingSelectSingle";

    public const string ID_ContextGradingSelectMulti = "ID_ContextGradingSelectMulti";

    public const string ID_ContextAlignmentNoSelection = "ID_ContextAlignmentNoSelection";

    public const string ID_ContextAlignmentSelectSingle = "ID_ContextAlignmentSelectSingle";

    public const string ID_ContextAlignmentSelectMulti = "ID_ContextAlignmentSelectMulti";

    /// <summary>
    /// This value is identical to ID_ContextAlignmentSelectSingleDataReference below, so both names
    /// identify the same contextual tab.
    /// </summary>
    public const string ID_ContextAlignmentSingleDataReference = "ID_ContextAlignmentSingleDataReference";

    /// <summary>
    /// The name says MultiDataReference but the value reads ReferenceSelectMulti. Code that builds
    /// or parses ids from the name pattern would not produce this value.
    /// </summary>
    public const string ID_ContextAlignmentMultiDataReference = "ID_ContextAlignmentReferenceSelectMulti";

    /// <summary>
    /// The name and value use different word order here and in the next constant:
    /// SelectSingleOffset maps to SingleOffset, and SelectMultiOffset maps to OffsetSelectMulti.
    /// </summary>
    public const string ID_ContextAlignmentSelectSingleOffset = "ID_ContextAlignmentSingleOffset";

    public const string ID_ContextAlignmentSelectMultiOffset = "ID_ContextAlignmentOffsetSelectMulti";

    public const string ID_ContextAlignmentSelectSingleRail = "ID_ContextAlignmentSingleRail";

    public const string ID_ContextRailAlignmentSingleDataReference = "ID_ContextRailAlignmentSingleDataReference";

    public const string ID_ContextAlignmentSelectMultiRail = "ID_ContextAlignmentRailSelectMulti";

    public const string ID_ContextRailAlignmentReferenceSelectMulti = "ID_ContextRailAlignmentReferenceSelectMulti";

    public const string ID_ContextAlignmentSelectSingleCurbReturn = "ID_ContextAlignmentSingleCurbReturn";

    public const string ID_ContextAlignmentSelectSingleMisc = "ID_ContextAlignmentSingleMisc";

    /// <summary>
    /// Same value as ID_ContextAlignmentSingleDataReference above; the two constants are
    /// interchangeable.
    /// </summary>
    public const string ID_ContextAlignmentSelectSingleDataReference = "ID_ContextAlignmentSingleDataReference";

    public const string ID_ContextProfileNoSelection = "ID_ContextProfileNoSelection";

    public const string ID_ContextProfileSelectSingle = "ID_ContextProfileSelectSingle";

    public const string ID_ContextProfileSelectMulti = "ID_ContextProfileSelectMulti";

    /// <summary>
    /// The single and multiple data reference profile ids differ in more than the selection suffix:
    /// the multiple form uses Profiles in the plural, so both literals must be kept as written.
    /// </summary>
    public const string ID_ContextDataRefProfileSelectSingle = "ID_ContextDataRefProfileSelectSingle";

    public const string ID_ContextDataRefProfilesSelectMulti = "ID_ContextDataRefProfilesSelectMulti";

    public const string ID_ContextProfileProjectionSelectSingle = "ID_ContextProfileProjectionSelectSingle";

    public const string ID_ContextProfileViewNoSelection = "ID_ContextProfileViewNoSelection";

    public const string ID_ContextProfileViewSelectSingle = "ID_ContextProfileViewSelectSingle";

    public const string ID_ContextProfileViewSelectMulti = "ID_ContextProfileViewSelectMulti";

    public const string ID_ContextSubassemblyNoSelection = "ID_ContextSubassemblyNoSelection";

    /// <summary>
    /// The subassembly contexts split on the kind named in the value (Macro or PLINE) and on
    /// whether the item is InAssembly or NotInAssembly. That gives four single-selection ids, plus
    /// separate ids for several subassemblies in one assembly and for a general multiple selection.
    /// </summary>
    public const string ID_ContextSubassemblyMacroSANotInAssembly = "ID_ContextSubassemblyMacroSANotInAssembly";

    public const string ID_ContextSubassemblyMacroSAInAssembly = "ID_ContextSubassemblyMacroSAInAssembly";

    public const string ID_ContextSubassemblyPLINESANotInAssembly = "ID_ContextSubassemblyPLINESANotInAssembly";

    public const string ID_ContextSubassemblyPLINESAInAssembly = "ID_ContextSubassemblyPLINESAInAssembly";

    public const string ID_ContextSubassemblyMultipleSAInOneAssembly = "ID_ContextSubassemblyMultipleSAInOneAssembly";

    public const string ID_ContextSubassemblySelectMulti = "ID_ContextSubassemblySelectMulti";

    public const string ID_ContextAssemblyNoSelection = "ID_ContextAssemblyNoSelection";

    public const string ID_ContextAssemblySelectSingle = "ID_ContextAssemblySelectSingle";

    public const string ID_ContextAssemblySelectMulti = "ID_ContextAssemblySelectMulti";

    public const string ID_ContextAssemblySelectWithSubassemblies = "ID_ContextAssemblySelectWithSubassemblies";

    public const string ID_ContextCorridorNoSelection = "ID_ContextCorridorNoSelection";

    public const string ID_ContextCorridorSelectSingle = "ID_ContextCorridorSelectSingle";

    public const string ID_ContextCorridorSelectMulti = "ID_ContextCorridorSelectMulti";

    public const string ID_ContextCorridorReferenceSelectSingle = "ID_ContextCorridorReferenceSelectSingle";

    public const string ID_ContextCorrSectionEditor = "ID_ContextCorrSectionEditor";

    public const string ID_ContextCorrReferenceSectionEditor = "ID_ContextCorrReferenceSectionEditor";

    /// <summary>
    /// These three intersection values end with _TAG_CORRIDOR, a suffix that the constant names
    /// leave out. Lookups must use the full value.
    /// </summary>
    public const string ID_ContextIntersectionNoSelection = "ID_ContextIntersectionNoSelection_TAG_CORRIDOR";

    public const string ID_ContextIntersectionSelectSingle = "ID_ContextIntersectionSelectSingle_TAG_CORRIDOR";

    public const string ID_ContextIntersectionSelectMulti = "ID_ContextIntersectionSelectMulti_TAG_CORRIDOR";

    public const string ID_ContextSampleLineNoSelection = "ID_ContextSampleLineNoSelection";

    public const string ID_ContextSampleLineSelectSingle = "ID_ContextSampleLineSelectSingle";

    /// <summary>
    /// Multiple sample line selections are split by whether the lines share the same SLG or come
    /// from different ones, and each case has its own id.
    /// </summary>
    public const string ID_ContextSampleLineInSameSLGSelectMulti = "ID_ContextSampleLineInSameSLGSelectMulti";

    public const string ID_ContextSampleLineInDifferentSLGSelectMulti = "ID_ContextSampleLineInDifferentSLGSelectMulti";

    public const string ID_ContextSectionNoSelection = "ID_ContextSectionNoSelection";

    /// <summary>
    /// Each section contextual id names the kind of section selected (surface, corridor, material,
    /// pipe network, corridor surface), with further ids for multiple selections and for a section
    /// selected together with its view.
    /// </summary>
    public const string ID_ContextSectionSelectSurface = "ID_ContextSectionSelectSurface";

    public const string ID_ContextSectionSelectCorridor = "ID_ContextSectionSelectCorridor";

    public const string ID_ContextSectionSelectMaterial = "ID_ContextSectionSelectMaterial";

    public const string ID_ContextSectionSelectPipeNetwork = "ID_ContextSectionSelectPipeNetwork";

    public const string ID_ContextSectionSelectMulti = "ID_ContextSectionSelectMulti";

    public const string ID_ContextSectionSelectSectionAndView = "ID_ContextSectionSelectSectionAndView";

    public const string ID_ContextSectionSelectCorridorSurface = "ID_ContextSectionSelectCorridorSurface";

    public const string ID_ContextSectionViewNoSelection = "ID_ContextSectionViewNoSelection";

    public const string ID_ContextSectionViewSelectSingle = "ID_ContextSectionViewSelectSingle";

    public const string ID_ContextSectionViewSelectMulti = "ID_ContextSectionViewSelectMulti";

    public const string ID_ContextSectionProjectionSelectSingle = "ID_ContextSectionProjectionSelectSingle";

    public const string ID_ContextSectionSheetSelectSingle = "ID_ContextSectionSheetSelectSingle";

    public const string ID_ContextSectionSheetSelectMulti = "ID_ContextSectionSheetSelectMulti";

    public const string ID_ContextPipeNetworkNoSelection = "ID_ContextPipeNetworkNoSelection";

    public const string ID_ContextPipeNetworkSelect = "ID_ContextPipeNetworkSelect";

    public const string ID_ContextDataRefPipeNetworkSelect = "ID_ContextDataRefPipeNetworkSelect";

    public const string ID_ContextMassHaulLineSelectSingle = "ID_ContextMassHaulLineSelectSingle";

    public const string ID_ContextMassHaulLineSelectMulti = "ID_ContextMassHaulLineSelectMulti";

    public const string ID_ContextMassHaulViewSelectSingle = "ID_ContextMassHaulViewSelectSingle";

    public const string ID_ContextMassHaulViewSelectMulti = "ID_ContextMassHaulViewSelectMulti";

    /// <summary>
    /// Mass haul has separate ids for lines only, views only, and a combined selection of a line
    /// and a view.
    /// </summary>
    public const string ID_ContextMassHaulLineAndViewSelect = "ID_ContextMassHaulLineAndViewSelect";

    public const string ID_ContextPlanProductionNoSelection = "ID_ContextPlanProductionNoSelection";

    public const string ID_ContextPlanProductionSelectMulti = "ID_ContextPlanProductionSelectMulti";

    public const string ID_ContextViewFrameSelectSingle = "ID_ContextViewFrameSelectSingle";

    public const string ID_ContextViewFrameGroupSelectSingle = "ID_ContextViewFrameGroupSelectSingle";

    public const string ID_ContextMatchLineSelectSingle = "ID_ContextMatchLineSelectSingle";

    public const string ID_ContextViewFrameGroupReferenceSelectSingle = "ID_ContextViewFrameGroupReferenceSelectSingle";

    public const string ID_ContextLabelsAllSelections = "ID_ContextLabelsAllSelections";

    public const string ID_ContextTableSelectSingle = "ID_ContextTableSelectSingle";

    public const string ID_ContextTableSelectMulti = "ID_ContextTableSelectMulti";

    public const string ID_ContextHeterogeneousObjectsSelectMulti = "ID_ContextHeterogeneousObjectsSelectMulti";

    public const string ID_ContextDrive = "ID_ContextDrive";

    public const string ID_ContextCatchmentSelectSingle = "ID_ContextCatchmentSelectSingle";

    public const string ID_ContextSectionPressureNetwork = "ID_ContextSectionPressureNetwork";

    public const string ID_ContextUndergroundStorageSelection = "ID_ContextUndergroundStorageSelection";

    public const string ID_ContextPointCloudNoSelection = "ID_ContextPointCloudNoSelection";

    public const string ID_ContextPointCloudSelectSingle = "ID_ContextPointCloudSelectSingle";

    public const string ID_ContextPointCloudSelectMulti = "ID_ContextPointCloudSelectMulti";

    /// <summary>
    /// The non-C3D point cloud id follows the usual pattern. The next constant, whose name starts
    /// with ID_Contextual rather than ID_Context, holds an opaque RBN_ value that must be matched
    /// as is.
    /// </summary>
    public const string ID_ContextNonC3DPointCloud = "ID_ContextNonC3DPointCloud";

    public const string ID_ContextualAcadPointCloud = "RBN_01740544";

    public const string ID_ContextPressureNetworkPlanLayout = "ID_ContextPressureNetworkPlanLayout";

    public const string ID_ContextPressureNetworkPlanLayoutByPath = "ID_ContextPressureNetworkPlanLayoutByPath";

    public const string ID_ContextPressureNetworkProfileLayout = "ID_ContextPressureNetworkProfileLayout";

    public const string ID_ContextPressureNetworkProfileLayoutByPath = "ID_ContextPressureNetworkProfileLayoutByPath";

    public const string ID_ContextRoundaboutNoSelection = "ID_ContextRoundaboutNoSelection";

    public const string ID_ContextRoundaboutSelection = "ID_ContextRoundaboutSelection";

    public const string ID_ContextSurveyQuery = "ID_ContextSurveyQuery";

    public const string ID_ContextPressureNetworkNoSelection = "ID_ContextPressureNetworkNoSelection";

    public const string ID_ContextPressureNetworkSelection = "ID_ContextPressureNetworkSelection";

    public const string ID_ContextPressureNetworkSelectionRef = "ID_ContextPressureNetworkSelectionRef";

    public const string ID_ContextPondNoSelection = "ID_ContextPondNoSelection";

    /// <summary>
    /// Pond selections come in two numbered single-selection forms, each with its own data
    /// reference variant.
    /// </summary>
    public const string ID_ContextPond1SingleSelection = "ID_ContextPond1SingleSelection";

    public const string ID_ContextPond1SingleSelectionDataReference = "ID_ContextPond1SingleSelectionDataReference";

    public const string ID_ContextPond2SingleSelection = "ID_ContextPond2SingleSelection";

    public const string ID_ContextPond2SingleSelectionDataReference = "ID_ContextPond2SingleSelectionDataReference";

    /// <summary>
    /// The name ends in SelectMulti but the value ends in MultiSelection.
    /// </summary>
    public const string ID_ContextPondSelectMulti = "ID_ContextPondMultiSelection";

    /// <summary>
    /// The two ID_DD_ constants name a pond modify panel and a redefine-from-surface button; each
    /// value equals its name.
    /// </summary>
    public const string ID_DD_RIBBON_PANEL_POND_MODIFY_2 = "ID_DD_RIBBON_PANEL_POND_MODIFY_2";

    public const string ID_DD_REDEFINE_FROM_SURFACE_BTN = "ID_DD_REDEFINE_FROM_SURFACE_BTN";

    public const string ID_ContextChannelSelection = "ID_ContextChannelSelection";

    /// <summary>
    /// Panel ids start here. Most begin with ID_PanelContext or ID_PanelCivil3D and otherwise
    /// repeat their name.
    /// </summary>
    public const string ID_PanelContextSharedEditGeometry = "ID_PanelContextSharedEditGeometry";

    public const string ID_PanelContextSharedEditElevations = "ID_PanelContextSharedEditElevations";

    public const string ID_PanelContextLabelsModify = "ID_PanelContextLabelsModify";

    public const string ID_PanelCivil3DAnalyzeQTO = "ID_PanelCivil3DAnalyzeQTO";

    /// <summary>
    /// The name includes Grid but the value does not, so this id reads as a general surface modify
    /// panel.
    /// </summary>
    public const string ID_PanelContextSurfaceGridModify = "ID_PanelContextSurfaceModify";

    public const string ID_PanelContextDriveNavigate = "ID_PanelContextDriveNavigate";

    /// <summary>
    /// The value adds Modify between Alignment and Roundabout, which the constant name omits.
    /// </summary>
    public const string ID_PanelContextAlignmentRoundabout = "ID_PanelContextAlignmentModifyRoundabout";

    public const string ID_PanelContextAlignmentModify = "ID_PanelContextAlignmentModify";

    public const string ID_PanelContextAlignmentModify1 = "ID_PanelContextAlignmentModify1";

    public const string ID_PanelContextAlignmentModify2 = "ID_PanelContextAlignmentModify2";

    public const string ID_PanelContextAlignmentModify3 = "ID_PanelContextAlignmentModify3";

    /// <summary>
    /// This point cloud mask geometry panel uses an opaque RBN_ value instead of a descriptive id.
    /// </summary>
    public const string ID_PanelContextPointCloudCreateMaskGeometry = "RBN_08111895";

    /// <summary>
    /// This value begins with UID_ rather than ID_. Comparisons by prefix or suffix must use it as
    /// written.
    /// </summary>
    public const string ID_PanelContextPreviewSubAssembly = "UID_PanelContextPreviewSubAssembly";

    public const string ID_PanelContextCorrSectionEditorNavigate = "ID_PanelContextCorrSectionEditorNavigate";

    /// <summary>
    /// The station filter split button uses an RBNU_ prefix, unlike the ID_ split buttons further
    /// down.
    /// </summary>
    public const string ID_SplitButtonCSVStationFilter = "RBNU_CSV_STATION_FILTER";

    public const string ID_PanelContextSurfaceTools = "ID_PanelContextSurfaceTools";

    public const string ID_PanelCivil3DOutputExport = "ID_PanelCivil3DOutputExport";

    public const string ID_PanelContextSampleLineLaunchPad = "ID_PanelContextSampleLineLaunchPad";

    public const string ID_PanelContextPipeNetworkModify1 = "ID_PanelContextPipeNetworkModify1";

    public const string ID_DD_RIBBON_PANEL_POND_EDIT_GEOMETRY = "ID_DD_RIBBON_PANEL_POND_EDIT_GEOMETRY";

    public const string ID_DD_RIBBON_PANEL_ANALYZE = "ID_DD_RIBBON_PANEL_ANALYZE";

    public const string ID_PanelSharedViews = "ID_PanelSharedViews";

    /// <summary>
    /// The two profile projection panel constants map to values named ProfileLabels1 and
    /// ProfileModifyProjectedObject. The word Projection appears only in the constant names.
    /// </summary>
    public const string ID_Panel_ProfileProjection_Labels = "ID_PanelContextProfileLabels1";

    public const string ID_Panel_ProfileProjection_ModifyProjectedObject = "ID_PanelContextProfileModifyProjectedObject";

    /// <summary>
    /// This is the class's only numeric member; every other member is a string.
    /// </summary>
    public const int kRibbonTitleMaxLength = 30;

    /// <summary>
    /// The two toggle button ids use an Aecc prefix with no ID_ part, and each value equals its
    /// name.
    /// </summary>
    public const string AeccEditGeometryPanelToggleButton = "AeccEditGeometryPanelToggleButton";

    public const string AeccEditElevationsPanelToggleButton = "AeccEditElevationsPanelToggleButton";

    public const string ID_SurfaceModifyAddDataRibbonSplitButton = "ID_SurfaceModifyAddDataRibbonSplitButton";

    public const string ID_SurfaceModifyEditSurfaceRibbonSplitButton = "ID_SurfaceModifyEditSurfaceRibbonSplitButton";

    /// <summary>
    /// The superelevation drop-downs for multiple alignments and multiple reference alignments use
    /// opaque RBN_ values.
    /// </summary>
    public const string ID_SuperelevationDropDownAlignmentMulti = "RBN_08111678";

    public const string ID_SuperelevationDropDownReferenceAlignmentMulti = "RBN_08111696";

    public const string ID_EditLabelPropertiesSplitButton = "ID_EditLabelPropertiesSplitButton";

    /// <summary>
    /// The label command button ids carry AECC_ values rather than ID_ values. Their names end in
    /// CommandButton while the values do not.
    /// </summary>
    public const string ID_EditLabelGroupCommandButton = "AECC_EditLabelGroup";

    public const string ID_EditLabelTextCommandButton = "AECC_EditLabelText";

    public const string ID_ClearLabelTextCommandButton = "AECC_ClearLabelText";

    public const string ID_FlipLabelCommandButton = "AECC_FlipLabel";

    public const string ID_ReverseLabelCommandButton = "AECC_ReverseLabel";

    public const string ID_ToggleLabelPinCommandButton = "AECC_ToggleLabelPin";

    /// <summary>
    /// This value is also held by Macro_ResetLabelGroup below.
    /// </summary>
    public const string ID_ResetLabelGroupCommandButton = "AECC_ResetLabelGroup";

    public const string ID_ResetLabelCommandButton = "AECC_ResetLabel";

    /// <summary>
    /// The constant name mentions only tags, but the value names parcel tags.
    /// </summary>
    public const string ID_RenumberTagCommandButton = "AECC_RenumberParcelTags";

    public const string ID_EditSubassemblyProperties = "AECC_EditSubassemblyProperties";

    public const string ID_AddSubassemblyCommandButton = "AECC_AddSubassemblyToAssembly";

    public const string ID_ClearSubassemblyOffsetCommandButton = "AECC_SubassemblyClearOffset";

    public const string ID_SelectSimilarSA = "AECC_SelectSimilarSA";

    public const string ID_CopySubassembliesCommandButton = "AECC_CopySubassemblyTo";

    public const string ID_MoveSubassembliesCommandButton = "AECC_MoveSubassemblyTo";

    public const string ID_MirrorSubassembliesCommandButton = "AECC_MirrorSubassemblies";

    public const string ID_RemoveAssemblyOffsetCommandButton = "AECC_RemoveAssemblyOffset";

    /// <summary>
    /// The three AnalyzeDesign launch ids hold the same values as the three PipeNetworkLaunchPad
    /// ids below, so each pair refers to the same button.
    /// </summary>
    public const string ID_AnalyzeDesign_LaunchStormSewers = "AECC_LaunchStormSewers";

    public const string ID_AnalyzeDesign_LaunchHydrographs = "AECC_LaunchHydrographs";

    public const string ID_AnalyzeDesign_LaunchExpress = "AECC_LaunchExpress";

    /// <summary>
    /// This value is mixed case with an underscore before StormSewers, while the edit id on the
    /// next line uses the upper case AECC_ prefix.
    /// </summary>
    public const string ID_PipeNetworkAnalyze_StormSewers = "AeccPipeNetworkAnalyze_StormSewers";

    public const string ID_PipeNetworkAnalyze_EditInStormSewers = "AECC_EditInStormSewers";

    public const string ID_PipeNetworkLaunchPad_StormSewers = "AECC_LaunchStormSewers";

    public const string ID_PipeNetworkLaunchPad_Hydrographs = "AECC_LaunchHydrographs";

    public const string ID_PipeNetworkLaunchPad_Express = "AECC_LaunchExpress";

    /// <summary>
    /// The shared edit geometry and edit elevations values use AECC_, Aecc_ and bare Aecc prefixes.
    /// A case-sensitive comparison needs each one's exact casing.
    /// </summary>
    public const string ID_SharedEditGeometrySmooth = "AECC_GrdSmoothFl";

    public const string ID_SharedEditGeometryWeed = "AECC_GrdWeedFl";

    public const string ID_SharedEditGeometryConvert = "Aecc_GrdConvertFeatureElement";

    public const string ID_SharedEditGeometryCrossing = "AeccFeatureLineCrossing";

    public const string ID_SharedEditGeometryExtend = "AeccExtendFeatureLine";

    public const string ID_SharedEditElevationsEditor = "Aecc_GrdElevEditor";

    /// <summary>
    /// Keep this value's spelling exactly as written, or matches against it fail.
    /// </summary>
    public const string ID_SharedEditElevationsQuickEdit = "AECC_GrdQickElevEdit";

    public const string ID_EditCurbReturnAlignParameters = "AECC_EditCurbReturnAlignParameters";

    public const string ID_VisualStyleGallery = "AcVisualStyleGalleryControl";

    public const string ID_PanelStyleManagement = "ID_PanelStyleManagement";

    public const string ID_ReferenceTemplateSetDefaults = "RBN_ReferenceTemplateSetDefaults";

    /// <summary>
    /// The Macro_ constants hold ids, and the Cmd_ constants hold menu macro strings. In AutoCAD
    /// menu macros, each ^C cancels the active command, and doing it twice also clears a nested
    /// prompt. The leading underscore runs the command by its English name regardless of the
    /// language of the installation.
    /// </summary>
    public const string Macro_EditAlignmentLabels = "AECC_EditAlignmentLabels";

    public const string Cmd_EditAlignmentLabels = "^C^C_AeccEditAlignmentLabels";

    public const string Macro_EditProfileLabels = "AECC_EditProfileLabels";

    public const string Cmd_EditProfileLabels = "^C^C_AeccEditProfileLabels";

    public const string Macro_EditSectionLabels = "AECC_EditSectionLabels";

    public const string Cmd_EditSectionLabels = "^C^C_AeccEditSectionLabels";

    public const string Macro_EditSampleLineLabels = "AECC_EditSampleLineLabels";

    public const string Cmd_EditSampleLineLabels = "^C^C_AeccEditSampleLineLabels";

    public const string Macro_EditViewFrameLabels = "AECC_EditViewFrameLabels";

    public const string Cmd_EditViewFrameLabels = "^C^C_AeccEditViewFrameLabels";

    public const string Macro_EditMatchLineLabels = "AECC_EditMatchLineLabels";

    public const string Cmd_EditMatchLineLabels = "^C^C_AeccEditMatchLineLabels";

    /// <summary>
    /// Macro_ResetLabelGroup shares its value with ID_ResetLabelGroupCommandButton. Its Cmd_
    /// partner runs a command whose name reverses the word order to ResetGroupLabels.
    /// </summary>
    public const string Macro_ResetLabelGroup = "AECC_ResetLabelGroup";

    public const string Cmd_ResetLabelGroup = "^C^C_AeccResetGroupLabels";

    /// <summary>
    /// These two reset macros have no matching Macro_ constant, unlike the edit label pairs above.
    /// </summary>
    public const string Cmd_ResetViewFrameLabels = "^C^C_AeccResetViewFrameLabels";

    public const string Cmd_ResetMatchLineLabels = "^C^C_AeccResetMatchLineLabels";

    /// <summary>
    /// The surface point pairs cover add, delete and modify. The Macro_ values describe point
    /// operations on a surface, and the Cmd_ macros run the grid point commands.
    /// </summary>
    public const string Macro_AddSurfacePoint = "AECC_AddPointToSurface";

    public const string Cmd_AddSurfaceGridPoint = "^C^C_AeccAddSurfaceGridPoint";

    public const string Macro_DeleteSurfacePoint = "AECC_DeletePointFromSurface";

    public const string Cmd_DeleteSurfaceGridPoint = "^C^C_AeccDeleteSurfaceGridPoint";

    public const string Macro_ModifySurfacePoint = "AECC_EditSurfacePoint";

    public const string Cmd_ModifySurfaceGridPoint = "^C^C_AeccModifySurfaceGridPoint";

    /// <summary>
    /// The edit elevations and edit geometry sub-panel ids are opaque RBNU_ values. Both must be
    /// used exactly.
    /// </summary>
    public const string ID_EditElevationsSubPanel = "RBNU_00252602";

    /// <summary>
    /// The two set-feature buttons use the RBN_ prefix with readable names.
    /// </summary>
    public const string ID_ButtonSetFeatureElevationCorridor = "RBN_SetFeatureElevationCorridor";

    public const string ID_ButtonSetFeatureGradeMulti = "RBN_SetFeatureGradeMulti";

    public const string ID_EditGeometrySubPanel = "RBNU_00252582";

    /// <summary>
    /// This check list id uses the Ac prefix with no ID_ part.
    /// </summary>
    public const string ID_AcUserInterfaceCheckList = "AcUserInterfaceCheckList";

    public const string ID_PanelContextProfileLaunchPad1 = "ID_PanelContextProfileLaunchPad1";
}
