/*
 * Wires this product's code into the AutoCAD ribbon and keeps static lookup tables for its
 * contextual tabs. The static constructor builds the help base Uri from the registry release value
 * and the product culture. Init hooks ribbon palette-set creation, workspace restore, assembly
 * resolution, ribbon item execution and tooltip opening. The Register methods attach palette-set,
 * tab, document and selection handlers. Per-tab setup flags live in s_Tab2LocalData, reached
 * through GetLocalRibbonData. AeccDumpActiveRibbonTab writes the active tab's panel and item tree
 * to a text file.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

using Acad = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace Autodesk.Civil.UIWindows {
	public partial class RibbonServices {
		/// <summary>
		/// Set once by the static constructor. Both forms end in a slash, so a relative Uri
		/// combined with it keeps the language segment instead of replacing it.
		/// </summary>
		private static Uri TheHelpSource = default;

		/// <summary>
		/// Static and shared by every document. Entries are made lazily by GetLocalRibbonData, so
		/// any flag set on a tab's entry persists for later lookups of that same tab.
		/// </summary>
		protected static Dictionary<Autodesk.Windows.RibbonTab, LocalRibbonData> s_Tab2LocalData = new Dictionary<Autodesk.Windows.RibbonTab, LocalRibbonData>();

		/// <summary>
		/// What has been done once for a tab: its toggle panels set up (Init) and its change
		/// handlers registered.
		/// </summary>
		protected class LocalRibbonData
		{
			/// <summary>
			/// A new entry starts with both flags false.
			/// </summary>
			public bool Init;
			/// <summary>
			/// RegisterTabChangeEventHandlers does not read this flag itself. A caller that skips
			/// it and subscribes twice makes each handler run twice per event.
			/// </summary>
			public bool TabChangeEventHandlersRegistered;
		}

		/// <summary>
		/// Returns the tab's local data, made on the first request.
		/// </summary>
		protected static LocalRibbonData GetLocalRibbonData(Autodesk.Windows.RibbonTab tab)
		{
			LocalRibbonData data;
			// The first call for a tab creates and stores an empty entry. Every later call for
			// that tab returns the same instance, so changes to its flags are kept.
			if (!s_Tab2LocalData.TryGetValue(tab, out data))
			{
				data = new LocalRibbonData();
				s_Tab2LocalData[tab] = data;
			}
			return data;
		}

		/// <summary>
		/// Each row pairs a contextual tab ID in column 0 with its localized title in column 1.
		/// Several IDs share one title; for example, the single-selection and data-reference
		/// alignment tabs both map to the alignment title. The titles are read from the resources
		/// once, when the type is initialized. A rectangular array has no key lookup, so finding a
		/// title means scanning rows 0 to GetLength(0)-1.
		/// </summary>
		protected static readonly string[,] kTabIdName2LocaleName = new string[,] {
			   {"ID_ContextAlignmentSelectSingle", Resources.Resources.TAB_TITLE_ALIGNMENT},
				 {"ID_ContextAlignmentSingleDataReference", Resources.Resources.TAB_TITLE_ALIGNMENT},
				 {"ID_ContextAlignmentSingleOffset", Resources.Resources.TAB_TITLE_OFFSET_ALIGNMENT},
				 {"ID_ContextAlignmentSingleRail", Resources.Resources.TAB_TITLE_RAIL_ALIGNMENT},
				 {"ID_ContextRailAlignmentSingleDataReference", Resources.Resources.TAB_TITLE_RAIL_ALIGNMENT},
				 {"ID_ContextAlignmentSingleCurbReturn", Resources.Resources.TAB_TITLE_CURBRETURN_ALIGNMENT},
				 {"ID_ContextAlignmentSingleMisc", Resources.Resources.TAB_TITLE_MISC_ALIGNMENT},
				 {"ID_ContextAssemblySelectSingle", Resources.Resources.TAB_TITLE_ASSEMBLY},
				 {"ID_ContextAssemblySelectWithSubassemblies", Resources.Resources.TAB_TITLE_ASSEMBLY},
				 {"ID_ContextSubassemblyMacroSANotInAssembly", Resources.Resources.TAB_TITLE_SUBASSEMBLY},
				 {"ID_ContextSubassemblyMacroSAInAssembly", Resources.Resources.TAB_TITLE_SUBASSEMBLY},
				 {"ID_ContextSubassemblyPLINESANotInAssembly", Resources.Resources.TAB_TITLE_SUBASSEMBLY},
				 {"ID_ContextSubassemblyPLINESAInAssembly", Resources.Resources.TAB_TITLE_SUBASSEMBLY},
				 {"ID_ContextCorridorSelectSingle", Resources.Resources.TAB_TITLE_CORRIDOR},
				 {"ID_ContextCorridorReferenceSelectSingle", Resources.Resources.TAB_TITLE_CORRIDOR},
				 {"ID_ContextProfileSelectSingle", Resources.Resources.TAB_TITLE_PROFILE},
				 {"ID_ContextDataRefProfileSelectSingle", Resources.Resources.TAB_TITLE_PROFILE},
				 {"ID_ContextProfileViewSelectSingle", Resources.Resources.TAB_TITLE_PROFILE_VIEW},
				 {"ID_ContextPipeNetworkSelect", Resources.Resources.TAB_TITLE_PIPENETWORKS},
				 {"ID_ContextDataRefPipeNetworkSelect", Resources.Resources.TAB_TITLE_PIPENETWORKS},
				 {"ID_ContextSurfaceTin", Resources.Resources.TAB_TITLE_SURFACE_TIN},
				 {"ID_ContextPond1SingleSelection", Resources.Resources.TAB_TITLE_POND},
				 {"ID_ContextPond1SingleSelectionDataReference", Resources.Resources.TAB_TITLE_POND},
				 {"ID_ContextPond2SingleSelection", Resources.Resources.TAB_TITLE_POND},
				 {"ID_ContextPond2SingleSelectionDataReference", Resources.Resources.TAB_TITLE_POND},
         {"ID_ContextPondNoSelection", Resources.Resources.TAB_TITLE_POND},
         {"ID_ContextSurfaceTinVolume", Resources.Resources.TAB_TITLE_SURFACE_TIN_VOL},
				 {"ID_ContextSurfaceGrid", Resources.Resources.TAB_TITLE_SURFACE_GRID},
				 {"ID_ContextSurfaceGridVolume", Resources.Resources.TAB_TITLE_SURFACE_GRID_VOL},
				 {"ID_ContextSurfaceDataReference", Resources.Resources.TAB_TITLE_SURFACE_DATA_REFERENCE},
				 {"ID_ContextParcelSelectSingle", Resources.Resources.TAB_TITLE_PARCEL},
				 {"ID_ContextFeatureLineSelectSingle", Resources.Resources.TAB_TITLE_FEATURE_LINE},
				 {"ID_ContextCogoPointSelectSingle", Resources.Resources.TAB_TITLE_COGO_POINT},
				 {"ID_ContextSurveyPointSelectSingle", Resources.Resources.TAB_TITLE_SURVEY_POINT},
				 {"ID_ContextSurveyFigureSelectSingle", Resources.Resources.TAB_TITLE_SURVEY_FIGURE},
				 {"ID_ContextSurveyNetworkSelectSingle", Resources.Resources.TAB_TITLE_SURVEY_NETWORK},
				 {"ID_ContextMassHaulLineSelectSingle", Resources.Resources.TAB_TITLE_MASS_HAUL_LINE},
				 {"ID_ContextMassHaulViewSelectSingle", Resources.Resources.TAB_TITLE_MASS_HAUL_VIEW},
				 {"ID_ContextViewFrameSelectSingle", Resources.Resources.TAB_TITLE_VIEW_FRAME},
				 {"ID_ContextViewFrameGroupSelectSingle", Resources.Resources.TAB_TITLE_VIEW_FRAME_GROUP},
				 {"ID_ContextMatchLineSelectSingle", Resources.Resources.TAB_TITLE_MATCH_LINE},
         {"ID_ContextViewFrameGroupReferenceSelectSingle", Resources.Resources.TAB_TITLE_VIEW_FRAME_GROUP},
				 {"ID_ContextSampleLineSelectSingle", Resources.Resources.TAB_TITLE_SAMPLE_LINE},
				 {"ID_ContextIntersectionSelectSingle_TAG_CORRIDOR", Resources.Resources.TAB_TITLE_INTERSECTION_TAG_CORRIDOR},
				 {"ID_ContextSectionSelectSurface", Resources.Resources.TAB_TITLE_SECTION},
				 {"ID_ContextSectionSelectCorridorSurface", Resources.Resources.TAB_TITLE_SECTION},
				 {"ID_ContextSectionSelectCorridor", Resources.Resources.TAB_TITLE_CORRIDOR_SECTION},
				 {"ID_ContextSectionSelectMaterial", Resources.Resources.TAB_TITLE_MATERIAL_SECTION},
				 {"ID_ContextSectionSelectPipeNetwork", Resources.Resources.TAB_TITLE_PIPE_NETWORK_SECTION},
				 {"ID_ContextSectionViewSelectSingle", Resources.Resources.TAB_TITLE_SECTION_VIEW},
				 {"ID_ContextSectionSheetSelectSingle", Resources.Resources.TAB_TITLE_SECTION_SHEET},
				 {"ID_ContextPointCloudSelectSingle", Resources.Resources.TAB_TITLE_POINT_CLOUD},
				 {"ID_ContextCatchmentSelectSingle", Resources.Resources.TAB_TITLE_CATCHMENT},
				 {"ID_ContextSectionPressureNetwork", Resources.Resources.TAB_TITLE_PRESSURE_NETWORK_SECTION},
             {"ID_ContextUndergroundStorageSelection", Resources.Resources.TAB_TITLE_UNDERGROUND_STORAGE},
             {"ID_ContextChannelSelection", Resources.Resources.TAB_TITLE_CHANNEL}
         };

		/// <summary>
		/// Each row pairs a panel ID with the ID of the toggle button linked to it. There are two
		/// rows.
		/// </summary>
		protected static readonly string[,] kTogglePanels = new string[,] {
			{"ID_PanelContextSharedEditGeometry", "AeccEditGeometryPanelToggleButton"},
			{"ID_PanelContextSharedEditElevations", "AeccEditElevationsPanelToggleButton"}
		};

		/// <summary>
		/// The readonly modifier fixes only the array reference. Its elements can still be
		/// overwritten, which would change the set for every user of the class.
		/// </summary>
		protected static readonly string[] kSurfaceTabModifyPanelDisableButtonsForAddData = new string[] {
				"AECC_AddSurfaceBreaklines", "AECC_AddSurfaceContours",
				"AECC_AddSurfaceDrawingObjects", "AECC_AddSurfacePointFile",
				"AECC_AddSurfacePointGroups"
			};

		/// <summary>
		/// A second, separate set of button IDs for the same panel. The two lists share no entries.
		/// </summary>
		protected static readonly string[] kSurfaceTabModifyPanelDisableButtonsForEditSurface = new string[] {
				"AECC_AddLineToSurface", "AECC_FlipFace",
				"AECC_MoveSurfacePoint", "AECC_MinimizeSurfaceFlatAreas",
				"AECC_SmoothSurface", "AECC_PasteSurface",
				"AECC_SimplifySurface"
			};

		/// <summary>
		/// Maps a no-selection contextual tab ID to the tab IDs for selections in the same family.
		/// For example, the COGO point no-selection tab leads to its single and multi selection
		/// tabs. A duplicate key in this initializer throws during type initialization, which makes
		/// the whole class unusable. Unlike the arrays above, the field is not readonly.
		/// </summary>
		protected static Dictionary<string, string[]> kZeroSelTab2SelTabs = new Dictionary<string, string[]> {
				{"ID_ContextCogoPointNoSelection", new string[]{
						"ID_ContextCogoPointSelectSingle",
						"ID_ContextCogoPointSelectMulti"
					}
				},
				{"ID_ContextSurfaceNoSelection", new string[]{
						"ID_ContextSurfaceGrid",
						"ID_ContextSurfaceGridVolume",
						"ID_ContextSurfaceTin",
						"ID_ContextSurfaceTinVolume",
             "ID_ContextSurfaceDataReference",
            "ID_ContextSurfaceSelectMulti"
					}
				},
				{"ID_ContextParcelNoSelection", new string[]{
						"ID_ContextParcelSegmentSelectSingle",
						"ID_ContextParcelSegmentSelectMulti",
						"ID_ContextParcelSelectSingle",
						"ID_ContextParcelSelectMulti"
					}
				},
				{"ID_ContextFeatureLineNoSelection", new string[]{
						"ID_ContextFeatureLineSelectSingle",
						"ID_ContextFeatureLineSelectMulti"
					}
				},
				{"ID_ContextGradingNoSelection", new string[]{
						"ID_ContextGradingSelectSingle",
						"ID_ContextGradingSelectMulti"
					}
				},
				{"ID_ContextAlignmentNoSelection", new string[]{
						"ID_ContextAlignmentSelectSingle",
						"ID_ContextAlignmentSelectMulti",
             "ID_ContextAlignmentSingleDataReference",
             "ID_ContextAlignmentReferenceSelectMulti",
						"ID_ContextAlignmentSingleOffset",
						"ID_ContextAlignmentSingleRail",
						"ID_ContextRailAlignmentSingleDataReference",
						"ID_ContextAlignmentOffsetSelectMulti",
						"ID_ContextAlignmentRailSelectMulti",
						"ID_ContextAlignmentSingleCurbReturn",
             "ID_ContextAlignmentSingleMisc"
					}
				},
				{"ID_ContextProfileNoSelection", new string[]{
              "ID_ContextProfileSelectSingle",
              "ID_ContextProfileSelectMulti",
              "ID_ContextDataRefProfileSelectSingle",
						"ID_ContextDataRefProfilesSelectMulti",
              "ID_ContextProfileProjectionSelectSingle"
          }
         },
				{"ID_ContextProfileViewNoSelection", new string[]{
						"ID_ContextProfileViewSelectSingle",
						"ID_ContextProfileViewSelectMulti"
					}
				},
				{"ID_ContextSubassemblyNoSelection", new string[]{
						"ID_ContextSubassemblyMacroSANotInAssembly",
						"ID_ContextSubassemblyMacroSAInAssembly",
						"ID_ContextSubassemblyPLINESANotInAssembly",
						"ID_ContextSubassemblyPLINESAInAssembly",
						"ID_ContextSubassemblyMultipleSAInOneAssembly",
						"ID_ContextSubassemblySelectMulti"
					}
				},
				{"ID_ContextAssemblyNoSelection", new string[]{
						"ID_ContextAssemblySelectSingle",
						"ID_ContextAssemblySelectMulti",
						"ID_ContextAssemblySelectWithSubassemblies"
					}
				},
				{"ID_ContextCorridorNoSelection", new string[]{
						"ID_ContextCorridorSelectSingle",
						"ID_ContextCorridorReferenceSelectSingle",
						"ID_ContextCorridorSelectMulti",
						"ID_ContextCorrSectionEditor"
					}
				},
				{"ID_ContextIntersectionNoSelection_TAG_CORRIDOR", new string[]{
						"ID_ContextIntersectionSelectSingle_TAG_CORRIDOR",
						"ID_ContextIntersectionSelectMulti_TAG_CORRIDOR"
					}
				},
				{"ID_ContextSampleLineNoSelection", new string[]{
						"ID_ContextSampleLineSelectSingle",
						"ID_ContextSampleLineInSameSLGSelectMulti",
						"ID_ContextSampleLineInDifferentSLGSelectMulti"
					}
				},
				{"ID_ContextSectionNoSelection", new string[]{
						"ID_ContextSectionSelectSurface",
						"ID_ContextSectionSelectCorridor",
						"ID_ContextSectionSelectMaterial",
						"ID_ContextSectionSelectPipeNetwork",
                        "ID_ContextSectionPressureNetwork",
						"ID_ContextSectionSelectMulti",
						"ID_ContextSectionSelectSectionAndView",
						"ID_ContextSectionSelectCorridorSurface"
					}
				},
				{"ID_ContextSectionViewNoSelection", new string[]{
						"ID_ContextSectionViewSelectSingle",
						"ID_ContextSectionViewSelectMulti",
						"ID_ContextSectionProjectionSelectSingle",
						"ID_ContextSectionSheetSelectSingle",
						"ID_ContextSectionSheetSelectMulti"
					}
				},
				{"ID_ContextPipeNetworkNoSelection", new string[]{
						"ID_ContextPipeNetworkSelect",
						"ID_ContextDataRefPipeNetworkSelect"
					}
				},
				{"ID_ContextPlanProductionNoSelection", new string[]{
						"ID_ContextPlanProductionSelectMulti",
						"ID_ContextViewFrameSelectSingle",
						"ID_ContextViewFrameGroupSelectSingle",
						"ID_ContextMatchLineSelectSingle",
						"ID_ContextViewFrameGroupReferenceSelectSingle"
					}
				},
				{"ID_ContextPointCloudNoSelection", new string[]{
						"ID_ContextPointCloudSelectSingle",
						"ID_ContextPointCloudSelectMulti",
						"ID_ContextNonC3DPointCloud"
					}
				},
                {"ID_ContextPressureNetworkNoSelection", new string[]{
						"ID_ContextPressureNetworkSelection"
					}
                },
                {"ID_ContextRoundaboutNoSelection", new string[]{
                        "ID_ContextRoundaboutSelection"
                    }
                },
                {"ID_ContextPondNoSelection", new string[]{
                        "ID_ContextPond1SingleSelection",
                        "ID_ContextPond1SingleSelectionDataReference",
                        "ID_ContextPond2SingleSelection",
                        "ID_ContextPond2SingleSelectionDataReference",
                        "ID_ContextPondMultiSelection"
                    }
                }
			};

		static string sProjectionTabTitle = null;

		/// <summary>
		/// Uses the default case-sensitive ordinal comparison. Add returns false for an entry
		/// already present, so the set can serve as a once-only guard per string.
		/// </summary>
		private static HashSet<string> s_checkedTabs = new HashSet<string>();

		#region Class constructors

    /// <summary>
    /// Runs once, before the class is first used. The culture comes from the product LCID with user
    /// overrides allowed. If anything here throws, such as an unknown LCID, every later use of the
    /// class fails with TypeInitializationException.
    /// </summary>
    static RibbonServices ()
		{
			CultureInfo culture = new CultureInfo(Autodesk.AutoCAD.Runtime.SystemObjects.DynamicLinker.ProductLcid, true);

			//for international Help, say, CIV3D/2015/FRA/index.html
			object release = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.Current.MachineRegistryProductRootKey).GetValue("UPIRELEASE");
			// With a release value "R" and a German product culture, the base becomes
			// .../CIV3D/R/DEU/. Without the value, a fixed release segment takes its place and
			// only the language part varies.
			if (release != null)
				TheHelpSource = new Uri(string.Format("https://help.docs.example/view/CIV3D/{0}/{1}/", release, culture.ThreeLetterWindowsLanguageName));
			else
				TheHelpSource = new Uri(string.Format("https://help.docs.example/view/CIV3D/2022/{0}/", culture.ThreeLetterWindowsLanguageName));
		}

    #endregion Class constructors
    #region Public methods

    #region temporary for help
    /// <summary>
    /// Registers an AutoCAD command. It prompts for a file and writes one line per panel of the
    /// active tab, then each panel item with four more spaces of indent per nesting level.
    /// </summary>
    [Autodesk.AutoCAD.Runtime.CommandMethod("AeccDumpActiveRibbonTab")]
    public static void AeccDumpActiveRibbonTab()
    {
		Autodesk.AutoCAD.EditorInput.Editor ed = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Editor;

		Autodesk.Windows.RibbonTab tab = null;
		// RibbonExists checks both the palette set and its control, so ActiveTab is read only when
		// both are non-null.
		if (RibbonExists())
			tab = Autodesk.AutoCAD.Ribbon.RibbonServices.RibbonPaletteSet.RibbonControl.ActiveTab;

		if (tab == null)
		{
			ed.WriteMessage("\r\nNo ribbon tab activated!");
			return;
		}

		// The suggested file name embeds the active tab's title.
		Autodesk.AutoCAD.EditorInput.PromptFileNameResult fileNameResult = ed.GetFileNameForSave(new Autodesk.AutoCAD.EditorInput.PromptSaveFileOptions("Please location to save the ribbon dump file:") { 
			Filter = "Text Files (*.txt)|*.txt",
			InitialDirectory = "C:\\Documents\\",
			InitialFileName = "RibbonDump_" + tab.Title + ".txt"
		});
		// A cancelled or failed prompt returns without creating a file.
		if (fileNameResult.Status != Autodesk.AutoCAD.EditorInput.PromptStatus.OK)
			return;
    try
		{
			string ribbonDumpFile = fileNameResult.StringResult;
			// An existing file is removed first, so the dump always starts empty.
			if (System.IO.File.Exists(ribbonDumpFile))
				System.IO.File.Delete(ribbonDumpFile);

			using (System.IO.TextWriter writer = System.IO.File.CreateText(ribbonDumpFile))
			{
				// Items are read from each panel's Source rather than from the panel itself, and
				// both UIDs are written so the two can be matched.
				foreach (Autodesk.Windows.RibbonPanel rPanel in tab.Panels)
				{
					writer.WriteLine("Panel UID: {0}, Source UID: {1}", rPanel.UID, rPanel.Source.UID);

					foreach (Autodesk.Windows.RibbonItem panelItem in rPanel.Source.Items)
					{
						// Top-level items start at four spaces. DumpRibbonItem adds four more for
						// each level below.
						DumpRibbonItem(writer, panelItem, "    ");
					}
				}
			}
		}
		catch (System.Exception ex)
		{
			// Any exception ends the dump and is reported in full on the command line. Lines
			// already written stay in the file.
			ed.WriteMessage("\r\nFailed to dump ribbon active tab. \r\n"+ex.ToString());
		}
	}

    /// <summary>
    /// Reads Text and Items by reflection on the item's runtime type, so any item class that
    /// declares those properties is handled without casting to each type. For example, an item at
    /// indent "    " whose Items holds two buttons produces its own line, then two lines at eight
    /// spaces.
    /// </summary>
    private static void DumpRibbonItem(System.IO.TextWriter writer, Autodesk.Windows.RibbonItem item, string indent)
    {
      System.Type itemType = item.GetType();

      string itemText = "";
      System.Reflection.PropertyInfo itemTextProperty = itemType.GetProperty("Text");
      if (itemTextProperty != null)
      {
        // If Text is not a string, the cast gives null and the line shows an empty text.
        itemText = itemTextProperty.GetMethod.Invoke(item, new object[0]) as string;
      }

      writer.WriteLine("{0}Item ID: {1}, Item Type: {2}, Text: {3}",
        indent, item.Id, itemType.Name, itemText);

      System.Reflection.PropertyInfo itemsProperty = itemType.GetProperty("Items");
      // An item type without an Items property is a leaf, and recursion stops here.
      if (itemsProperty == null)
        return;

      // If Items is not an IEnumerable of RibbonItem, the children are skipped. Recursion depth
      // equals the nesting depth of the item tree.
      var subItems = itemsProperty.GetMethod.Invoke(item, new object[0]) as System.Collections.Generic.IEnumerable<Autodesk.Windows.RibbonItem>;
      if (subItems == null)
        return;

			foreach (Autodesk.Windows.RibbonItem subItem in subItems)
			{
				DumpRibbonItem(writer, subItem, indent+"    ");
			}
    }
    #endregion temporary for help

    /// <summary>
    /// Reopens the product root key under HKEY_LOCAL_MACHINE on every read and disposes it through
    /// the using declaration. The result depends only on whether SampleFolder exists, so even an
    /// empty value counts as available.
    /// </summary>
    public static bool IsSampleLocalAvailable
    {
      get
      {
        using var key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.Current.MachineRegistryProductRootKey);
        object obj = key.GetValue("SampleFolder");
		    if (null == obj)
        {
          return false;
        }
        return true;
      }
    }

    /// <summary>
    /// Same test as IsSampleLocalAvailable, but for the SampleOnline value.
    /// </summary>
    public static bool IsSampleOnlineAvailable
    {
      get
      {
        using var key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.Current.MachineRegistryProductRootKey);
        object obj = key.GetValue("SampleOnline");
		  if (null == obj)
        {
          return false;
        }
        return true;
      }
    }

    public static bool IsSampleAvailable
    {
      get
      {
        // Short-circuits, so the online key is not read when the local value is present.
        return IsSampleLocalAvailable || IsSampleOnlineAvailable;
      }
    }


    #region Public startup initialization methods
    /// <summary>
    /// If the palette set already exists, the creation handler is called directly with empty
    /// EventArgs. Otherwise it waits for the creation event. Either way setup runs once the palette
    /// set is there. Each call adds every handler again, so calling Init twice doubles every
    /// callback. It always returns true.
    /// </summary>
    public static bool Init()
		{    
			if(Autodesk.AutoCAD.Ribbon.RibbonServices.RibbonPaletteSet != null)
				RibbonPaletteSet_Created(Autodesk.AutoCAD.Ribbon.RibbonServices.RibbonPaletteSet, new System.EventArgs());
			else
				Autodesk.AutoCAD.Ribbon.RibbonServices.RibbonPaletteSetCreated += RibbonPaletteSet_Created;

			Autodesk.AutoCAD.Internal.Reactors.CuiEventManager.Instance().WorkspaceRestore +=
				new Autodesk.AutoCAD.Internal.Reactors.WorkspaceRestoreEventHandler(CuiEventManager_WorkspaceRestore);

			// Adds a fallback that looks for missing assemblies beside this assembly's own file.
			System.AppDomain.CurrentDomain. AssemblyResolve +=AssemblyResolve;

			Autodesk.Windows.ComponentManager.ItemExecuted += ComponentManager_ItemExecuted;

			Autodesk.Windows.ComponentManager.ToolTipOpened += ComponentManager_ToolTipOpened;

			return true;
		}

		/// <summary>
		/// Passes only ribbon tooltips with RibbonItemToolTipEventArgs on to ToolTipServices. A
		/// sender, content or argument of any other type returns silently.
		/// </summary>
		private static void ComponentManager_ToolTipOpened(object sender, EventArgs e)
		{
			var toolTip = sender as Autodesk.Internal.Windows.ToolTip;
			if (toolTip == null)
				return;
			var ribbonItemToolTip = toolTip.Content as Autodesk.Windows.RibbonToolTip;
			if (ribbonItemToolTip == null)
				return;

			var ribbonItemToolTipEventArgs = e as Autodesk.Windows.RibbonItemToolTipEventArgs;
			if (ribbonItemToolTipEventArgs == null)
				return;

			ToolTipServices.UpdateRibbonToolTip(ribbonItemToolTip, ribbonItemToolTipEventArgs);
		}

		/// <summary>
		/// For each executed item, builds an AdpWaypoint named CIV3D.RibbonItemExecuted with the
		/// item's Id, Text, UID and host, then calls reached. Nothing is recorded when the ribbon
		/// is missing or the event has no item.
		/// </summary>
		private static void ComponentManager_ItemExecuted(object sender, Autodesk.Internal.Windows.RibbonItemExecutedEventArgs e)
		{
			if (!RibbonServices.RibbonExists())
				return;

			if (e != null && e.Item != null)
			{
				Autodesk.Windows.RibbonItem item = e.Item;

				Autodesk.Civil.Internal.AdpWaypoint waypoint = new Autodesk.Civil.Internal.AdpWaypoint("CIV3D.RibbonItemExecuted");
				waypoint.addAttribute("Id", item.Id, false);
				waypoint.addAttribute("Text", item.Text, false);
				waypoint.addAttribute("UID", item.UID, false);
				waypoint.addAttribute("ItemHost", e.ItemHost.ToString(), false);

				// Only items hosted on a ribbon tab get the extra tab attributes. Items from other
				// hosts keep just the four item attributes.
				if (e.ItemHost == Autodesk.Internal.Windows.RibbonItemHost.RibbonTab)
				{
					Autodesk.Windows.RibbonTab activeTab = Autodesk.AutoCAD.Ribbon.RibbonServices.RibbonPaletteSet.RibbonControl.ActiveTab;

					if (activeTab != null)
					{
						Autodesk.Windows.RibbonPanel panel = null;
						// PanelUID is added only when both the item and its panel are found. The
						// three tab attributes are added whenever a tab is active.
						Autodesk.Windows.RibbonItem foundItem = activeTab.FindItem(item.Id, out panel, true);

						if (foundItem != null && panel != null)
						{
							waypoint.addAttribute("PanelUID", panel.UID, false);
						}
						waypoint.addAttribute("TabId", activeTab.Id, false);
						waypoint.addAttribute("TabTitle", activeTab.Title, false);
						waypoint.addAttribute("TabName", activeTab.Name, false);
					}
				}

				// Called after every attribute has been added, so the waypoint carries the full
				// set.
				waypoint.reached();
			}
		}

		private static System.Reflection.Assembly AssemblyResolve(object sender, ResolveEventArgs args)
		{
			Uri uri = new Uri(typeof(RibbonServices).Assembly.Location);
			if (uri.IsFile && !string.IsNullOrEmpty(args.Name))
			{
				System.IO.DirectoryInfo directory = (new System.IO.FileInfo(uri.LocalPath)).Directory;
				string dllPath = String.Empty;
				int split = args.Name.IndexOf(',');
				// A name with no comma, or one starting with a comma, is used whole as the file
				// name.
				if (split > 0)
				{
					dllPath = System.IO.Path.Combine(directory.FullName, args.Name.Substring(0, split));
				}
				else
				{
					dllPath = System.IO.Path.Combine(directory.FullName, args.Name);
				}

				// ".dll" is appended only when missing, checked without regard to case, so
				// "Foo.DLL" is left as it is.
				if (!dllPath.EndsWith(".dll", StringComparison.InvariantCultureIgnoreCase))
					dllPath = dllPath + ".dll";

				if (System.IO.File.Exists(dllPath))
				{
					System.Reflection.Assembly assembly = System.Reflection.Assembly.LoadFrom(dllPath);
					if (assembly != null)
						return assembly;
				}
			}
			return null;
		}

		/// <summary>
		/// Does nothing without a ribbon. If the ribbon control is already loaded, the loaded
		/// handler runs at once. The subscriptions then cover later workspace loads and unloads,
		/// tab loads and contextual tab displays.
		/// </summary>
		public static void RegisterPaletteSetEventHandlers()
		{
			if (RibbonServices.RibbonExists())
			{
				if (Autodesk.AutoCAD.Ribbon.RibbonServices.RibbonPaletteSet.RibbonControl.IsLoaded)
				{
					RibbonServices.OnRibbonPaletteSetLoaded(Autodesk.AutoCAD.Ribbon.RibbonServices.RibbonPaletteSet);
				}

				Autodesk.AutoCAD.Ribbon.RibbonServices.RibbonPaletteSet.WorkspaceLoaded += RibbonPaletteSet_Loaded;
				Autodesk.AutoCAD.Ribbon.RibbonServices.RibbonPaletteSet.WorkspaceUnloading += RibbonPaletteSet_Unloading;

				// register and synchronize the visibility state of the contextual tabs
				Autodesk.AutoCAD.Ribbon.RibbonServices.RibbonPaletteSet.TabLoaded += RibbonPaletteSet_TabLoaded;
				Autodesk.AutoCAD.Ribbon.RibbonServices.RibbonPaletteSet.ContextualTabDisplayed += new EventHandler<Autodesk.AutoCAD.Ribbon.ContextualTabEventArgs>(RibbonPaletteSet_ContextualTabDisplayed);
			}
		}

		/// <summary>
		/// Does nothing when DocumentManager is null. CommandEnded is attached only to the document
		/// that is current at the time of the call.
		/// </summary>
		public static void RegisterDocumentEventHandlers()
		{
			if (Acad.DocumentManager != null)
			{
				Acad.DocumentManager.DocumentBecameCurrent += Document_BecameCurrent;
				Acad.DocumentManager.DocumentActivated += Document_Activated;
				Acad.DocumentManager.DocumentToBeDestroyed += Document_ToBeDestroyed;
				Acad.DocumentManager.DocumentCreated += Document_Created;

				// we want to localize ribbon items not handled by designer, however:
				// Attach to the CommandEnded event because ribbon text can get set from the mine when menu text is localized, even while everything in ribbon is localized.
				if (Acad.DocumentManager.CurrentDocument != null)
				{
					Acad.DocumentManager.CurrentDocument.CommandEnded += Document_CommandEnded;
				}
			}
		}

		/// <summary>
		/// When the selection collection is null, no handler is attached and nothing reports it.
		/// </summary>
		public static void RegisterSelectionCollectionChangedEventHandler()
		{
			if (Autodesk.AutoCAD.ApplicationServices.Application.UIBindings.Collections.Selection != null)
				Autodesk.AutoCAD.ApplicationServices.Application.UIBindings.Collections.Selection.CollectionChanged += Selection_OnSelectionChanged;
		}


		#endregion Public startup initialization methods

		/// <summary>
		/// Guard used before touching the ribbon control. It is true only when both the palette set
		/// and its RibbonControl are non-null.
		/// </summary>
		public static bool RibbonExists()
		{
			// if the ribbon paletteset is null, and the workspace is using the ribbon, then the RibbonId key is missing from the registry
			return Autodesk.AutoCAD.Ribbon.RibbonServices.RibbonPaletteSet != null && Autodesk.AutoCAD.Ribbon.RibbonServices.RibbonPaletteSet.RibbonControl != null;
		}

		#endregion Public methods

		#region Private methods

		#region Private tab-activation event callback methods

		/// <summary>
		/// Register the Tab Activated events to manage the labels
		/// </summary>
		/// <param name="tab">The RibbonTab whose Activated event we may wish to hook.</param>
		private static void RegisterTabChangeEventHandlers( Autodesk.Windows.RibbonTab tab )
		{
			// A null tab is ignored. This method does not check or set
			// TabChangeEventHandlersRegistered, so callers must keep that flag to avoid double
			// subscription.
			if ( tab != null )
			{
				tab.Activated += Tab_Activated;
              tab.PropertyChanged += Tab_PropertyChanged;
			}
		}
		#endregion Private tab-activation event callback methods
		#endregion Private methods
	}
}
