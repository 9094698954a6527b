/*
 * Builds the captions for Civil contextual ribbon tabs from the current selection, and supplies
 * related ribbon helpers for label selections, zero-selection tabs, subassembly and offset
 * commands, and tab color themes. Most title builders start from a resource title and read the
 * first selected object, or a parent object found from it. They open objects only inside a ribbon
 * transaction, and only when a transaction manager exists. When a name can be read and is
 * non-empty, they append it as ": name". ShowZeroSelectionTab and HideZeroSelectionTab both use
 * kZeroSelTab2SelTabs, which maps a zero-selection tab id to its selection tab ids; on the ribbon
 * these ids carry a "CIVIL." prefix.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;

using ADWin = Autodesk.Windows;
using Autodesk.Windows;

using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.EditorInput;

using Autodesk.Civil.AeccUiMgd;
using Autodesk.Civil.AeccUiMgd.Roadway;
using Autodesk.Civil.AeccUiMgd.PressurePipes;
using Autodesk.Civil.DatabaseServices;
using Autodesk.Civil.UIWindows.Resources;
using Autodesk.Civil.Windows;

using Autodesk.AutoCAD.Ribbon;
using Microsoft.Win32;

using Autodesk.AutoCAD.ApplicationServices;

using Autodesk.Internal.Windows;

namespace Autodesk.Civil.UIWindows
{
	public partial class RibbonServices
	{
		/// <summary>
		/// Returns the entity's Name, or an empty string when reading it throws ArgumentException,
		/// InvalidOperationException or CivilException. The title builders test Length &gt; 0, so a
		/// failed read leaves the plain title with no ": " suffix. Any other exception type still
		/// propagates to the caller.
		/// </summary>
		private static string GetEntityName(Autodesk.Civil.DatabaseServices.Entity entity)
		{
			string strName = "";
			try
			{
				strName = entity.Name;
			}
			catch (System.ArgumentException)
			{
			}
			catch (System.InvalidOperationException)
			{
			}
			catch (Autodesk.Civil.CivilException)
			{
			}
			return strName;
		}

		/// <summary>
		/// Returns true when the first selected object is a label, and fills the ref outputs to
		/// describe the whole selection. bHomogeneous and bGroupLabel are reset to true before any
		/// check, so an empty selection returns them as true. In that case bSingleSel, labelType
		/// and strLabelType keep whatever values the caller passed in.
		/// </summary>
		private static bool IsLabelSelection(ref bool bHomogeneous, ref bool bSingleSel, ref bool bGroupLabel, ref LabelType labelType, ref string strLabelType)
		{
			bool bLabelSelected = false;
			bHomogeneous = true;
			bGroupLabel = true;
			ObjectIdCollection ids = RibbonServices.getCurrentSelectionSet();
			if (ids.Count == 0)
				return bLabelSelected;
			bSingleSel = ids.Count == 1;

			if (ContextRuleHelpers.HasTransactionManager())
			{
				using (ContextRuleHelpers.RibbonTransaction rt = ContextRuleHelpers.StartRibbonTransaction())
				{
					// Only the first object decides whether this counts as a label selection; if
					// it is not a LabelBase, the method returns false even when later objects are
					// labels.
					LabelBase first = rt.GetObject(ids[0], OpenMode.ForRead, true) as LabelBase;
					if (first != null)
					{
						labelType = first.LabelType;
						bGroupLabel = (first as LabelGroup != null);
						strLabelType = first.DisplayName;
						bLabelSelected = true;

						// Selected objects that are not labels are skipped, so they neither break
						// homogeneity nor clear bGroupLabel. For example, a selection of a label
						// of type T, a line, and another label of type T stays homogeneous.
						for (int i = 1; i < ids.Count; i++)
						{
							LabelBase label = rt.GetObject(ids[i], OpenMode.ForRead, true) as LabelBase;
							if (label != null)
							{
								// Both flags only narrow: once false they stay false. bGroupLabel
								// therefore ends true only if every label in the selection is a
								// LabelGroup.
								if (bHomogeneous)
								{
									if (label.LabelType != labelType)
										bHomogeneous = false;
								}

								if (bGroupLabel)
									bGroupLabel = (label as LabelGroup != null);
							}
						}
					}
				}
			}

			return bLabelSelected;
		}

		/// <summary>
		/// Scans the selection and stops at the first id derived from a profile or section band
		/// label group. An empty selection gives false.
		/// </summary>
		private static bool IsBandLabelInSelectionSet()
		{
			bool bBandLabelInSSet = false;

			ObjectIdCollection ids = RibbonServices.getCurrentSelectionSet();
			foreach (ObjectId id in ids)
			{
				if (ContextRuleHelpers.IsDerivedFrom<ProfileBandLabelGroup>(id)
					|| ContextRuleHelpers.IsDerivedFrom<SectionBandLabelGroup>(id))
				{
					bBandLabelInSSet = true;
					break;
				}
			}
			return bBandLabelInSSet;
		}

		/// <summary>
		/// The first selected object may be the profile view itself or a profile band label group,
		/// whose FeatureId is taken as the view. The name suffix is added only when the object
		/// finally opened is a ProfileView.
		/// </summary>
		private static string GetProfileViewTabTitle()
		{
			string strTabTitle = Resources.Resources.TAB_TITLE_PROFILE_VIEW;

			ObjectIdCollection ids = RibbonServices.getCurrentSelectionSet();
			if (ids.Count == 0)
				return strTabTitle;

			if (ContextRuleHelpers.HasTransactionManager())
			{
				using (ContextRuleHelpers.RibbonTransaction rt = ContextRuleHelpers.StartRibbonTransaction())
				{
					ObjectId idProfileView = ObjectId.Null;
					ObjectId idSelection = ids[0];
					if (ContextRuleHelpers.IsDerivedFrom<ProfileView>(idSelection))
					{
						idProfileView = idSelection;
					}
					else if (ContextRuleHelpers.IsDerivedFrom<ProfileBandLabelGroup>(idSelection))
					{
						ProfileBandLabelGroup labelGroup = rt.GetObject(idSelection, OpenMode.ForRead) as ProfileBandLabelGroup;
						if (labelGroup != null)
						{
							idProfileView = labelGroup.FeatureId;
						}
					}

					ProfileView pV = rt.GetObject(idProfileView, OpenMode.ForRead) as ProfileView;
					if (pV != null)
					{
						// Trimming first keeps trailing padding in the resource text from sitting
						// before the colon. For example, "Profile View " with a view named "PV-1"
						// becomes "Profile View: PV-1".
						strTabTitle = strTabTitle.Trim();
						string pVName = GetEntityName(pV);
						if (pVName.Length > 0)
							strTabTitle += ": " + pVName;
					}
				}
			}

			return strTabTitle;
		}

		/// <summary>
		/// Mirrors GetProfileViewTabTitle for section views, reaching the view either directly or
		/// through a section band label group's FeatureId.
		/// </summary>
		private static string GetSectionViewTabTitle()
		{
			string strTabTitle = Resources.Resources.TAB_TITLE_SECTION_VIEW;

			ObjectIdCollection ids = RibbonServices.getCurrentSelectionSet();
			if (ids.Count == 0)
				return strTabTitle;

			if (ContextRuleHelpers.HasTransactionManager())
			{
				using (ContextRuleHelpers.RibbonTransaction rt = ContextRuleHelpers.StartRibbonTransaction())
				{
					ObjectId idSectionView = ObjectId.Null;
					ObjectId idSelection = ids[0];
					if (ContextRuleHelpers.IsDerivedFrom<SectionView>(idSelection))
					{
						idSectionView = idSelection;
					}
					else if (ContextRuleHelpers.IsDerivedFrom<SectionBandLabelGroup>(idSelection))
					{
						SectionBandLabelGroup labelGroup = rt.GetObject(idSelection, OpenMode.ForRead) as SectionBandLabelGroup;
						if (labelGroup != null)
						{
							idSectionView = labelGroup.FeatureId;
						}
					}

					SectionView sV = rt.GetObject(idSectionView, OpenMode.ForRead) as SectionView;
					if (sV != null)
					{
						strTabTitle = strTabTitle.Trim();
						string sVName = GetEntityName(sV);
						if (sVName.Length > 0)
							strTabTitle += ": " + sVName;
					}
				}
			}

			return strTabTitle;
		}

		/// <summary>
		/// The network is resolved from all selected ids, not just the first. A runtime exception
		/// from FindCommonNetwork is swallowed, which leaves the id null and returns the plain
		/// title.
		/// </summary>
		private static string GetPipeNetworksTabTitle()
		{
			string strTabTitle = Resources.Resources.TAB_TITLE_PIPENETWORKS;

			ObjectIdCollection ids = RibbonServices.getCurrentSelectionSet();
			if (ids.Count == 0)
				return strTabTitle;

			ObjectId idPipeNetwork = ObjectId.Null;
			try
			{
				idPipeNetwork = ContextRuleHelpers.FindCommonNetwork(ids);
			}
			catch (Autodesk.AutoCAD.Runtime.Exception)
			{
			}
			if (!idPipeNetwork.IsNull && ContextRuleHelpers.HasTransactionManager())
			{
				using (ContextRuleHelpers.RibbonTransaction rt = ContextRuleHelpers.StartRibbonTransaction())
				{
					Autodesk.Civil.DatabaseServices.Entity pN = rt.GetObject(idPipeNetwork, OpenMode.ForRead, true) as Autodesk.Civil.DatabaseServices.Entity;
					if (pN != null)
					{
						strTabTitle = strTabTitle.Trim();
						string pNName = GetEntityName(pN);
						if (pNName.Length > 0)
							strTabTitle += ": " + pNName;
					}
				}
			}

			return strTabTitle;
		}

		/// <summary>
		/// The first selected object must be a SampleLine; its GroupId is then opened to get the
		/// group's name. Any other first object keeps the plain resource title.
		/// </summary>
		private static string GetSampleLineGroupTabTitle()
		{
			string strTabTitle = Resources.Resources.TAB_TITLE_SAMPLE_LINE_GROUP;

			ObjectIdCollection ids = RibbonServices.getCurrentSelectionSet();
			if (ids.Count == 0)
				return strTabTitle;

			if (ContextRuleHelpers.HasTransactionManager())
			{
				using (ContextRuleHelpers.RibbonTransaction rt = ContextRuleHelpers.StartRibbonTransaction())
				{
					SampleLine sL = rt.GetObject(ids[0], OpenMode.ForRead, true) as SampleLine;
					if (sL != null)
					{
						ObjectId idSampleLineGroup = sL.GroupId;
						SampleLineGroup sLG = rt.GetObject(idSampleLineGroup, OpenMode.ForRead) as SampleLineGroup;
						if (sLG != null)
						{
							strTabTitle = strTabTitle.Trim();
							string sLGName = GetEntityName(sLG);
							if (sLGName.Length > 0)
								strTabTitle += ": " + sLGName;
						}
					}
				}
			}

			return strTabTitle;
		}

		/// <summary>
		/// Reads the editor's implied selection instead of getCurrentSelectionSet. Returns true
		/// only when the prompt status is OK, exactly one object is selected, and that object
		/// derives from Intersection. Without an active editor it returns false.
		/// </summary>
		private static bool IsOneIxInSelectionSet()
		{
			bool bOneIX = false;

			if (ContextRuleHelpers.HasActiveEditor())
			{
				PromptSelectionResult res = ContextRuleHelpers.GetActiveEditor().SelectImplied();
				if (res.Status == PromptStatus.OK &&
					res.Value.Count == 1 &&
					ContextRuleHelpers.IsDerivedFrom<Intersection>(res.Value[0].ObjectId))
				{
					bOneIX = true;
				}
			}
			return bOneIX;
		}

		/// <summary>
		/// Only a single selected alignment, profile or corridor is mapped to its owning
		/// intersection through IntersectionUtil. A selection of two or more objects keeps the
		/// plain title.
		/// </summary>
		private static string GetIntersectionTabTitle()
		{
			string strTabTitle = Resources.Resources.TAB_TITLE_INTERSECTION_TAG_CORRIDOR;

			ObjectIdCollection ids = RibbonServices.getCurrentSelectionSet();
			if (ids.Count == 0)
				return strTabTitle;

			if (ids.Count == 1)
			{
				ObjectId idIntersection = ObjectId.Null;

				if (ContextRuleHelpers.HasTransactionManager())
				{
					using (ContextRuleHelpers.RibbonTransaction rt = ContextRuleHelpers.StartRibbonTransaction())
					{
						ObjectId featureSelect = ids[0];
						if (ContextRuleHelpers.IsDerivedFrom<Alignment>(featureSelect))
						{
							Alignment align = rt.GetObject(featureSelect, OpenMode.ForRead) as Alignment;
							if (align != null)
							{
								idIntersection = IntersectionUtil.AlignmentIXId(align);
							}
						}
						else if (ContextRuleHelpers.IsDerivedFrom<Profile>(featureSelect))
						{
							Profile  profile = rt.GetObject(featureSelect, OpenMode.ForRead) as Profile ;
							if (profile != null)
							{
								idIntersection = IntersectionUtil.ProfileIXId(profile);
							}
						}
						else if (ContextRuleHelpers.IsDerivedFrom<Corridor>(featureSelect))
						{
							Corridor corridor = rt.GetObject(featureSelect, OpenMode.ForRead) as Corridor;
							if (corridor != null)
							{
								idIntersection = IntersectionUtil.CorridorIXId(corridor.ObjectId);
							}
						}
						
						// idIntersection stays Null when the selected type is none of the three,
						// or when the object could not be opened as that type. In that case no
						// intersection is opened and no name is added.
						if (idIntersection != ObjectId.Null)
						{
							Intersection IX = rt.GetObject(idIntersection, OpenMode.ForRead) as Intersection;
							if (IX != null)
							{
								strTabTitle = strTabTitle.Trim();
								string ixName = GetEntityName(IX);
								if (ixName.Length > 0)
									strTabTitle += ": " + ixName;
							}
						}
					}
				}
			}
			return strTabTitle;
		}

		/// <summary>
		/// Resolves the assembly either from the selection itself or, for a subassembly, through
		/// its AssemblyId, then appends that assembly's name.
		/// </summary>
		private static string GetAssemblyTabTitle()
		{
			string strTabTitle = Resources.Resources.TAB_TITLE_ASSEMBLY;

			ObjectIdCollection ids = RibbonServices.getCurrentSelectionSet();
			if (ids.Count == 0)
				return strTabTitle;

			if (ContextRuleHelpers.HasTransactionManager())
			{
				using (ContextRuleHelpers.RibbonTransaction rt = ContextRuleHelpers.StartRibbonTransaction())
				{
					ObjectId idSelection = ids[0];
					ObjectId idAssembly = ObjectId.Null;

					// by id
					if (ContextRuleHelpers.IsDerivedFrom<Assembly>(idSelection))
					{
						idAssembly = idSelection;
					}
					else if (ContextRuleHelpers.IsDerivedFrom<Subassembly>(idSelection))
					{
						Subassembly subassembly = rt.GetObject(idSelection, OpenMode.ForRead) as Subassembly;
						if (subassembly != null)
						{
							idAssembly = subassembly.AssemblyId;
						}
					}
					
					Assembly assembly = rt.GetObject(idAssembly, OpenMode.ForRead) as Assembly;
					if (assembly != null)
					{
						strTabTitle = strTabTitle.Trim();
						string assemblyName = GetEntityName(assembly);
						if (assemblyName.Length > 0)
						{
							strTabTitle += ": " + assemblyName;
						}
					}
				}
			}
			return strTabTitle;
		}

		/// <summary>
		/// There is no base resource title here. An empty selection, or a first object that is not
		/// a CogoPoint, returns an empty string.
		/// </summary>
		private static string GetPointTabTitle()
		{
			string strTabTitle = "";

			ObjectIdCollection ids = RibbonServices.getCurrentSelectionSet();
			if (ids.Count == 0)
				return strTabTitle;

			if (ContextRuleHelpers.HasTransactionManager())
			{
				using (ContextRuleHelpers.RibbonTransaction rt = ContextRuleHelpers.StartRibbonTransaction())
				{
					ObjectId idSelection = ids[0];
					CogoPoint pt = rt.GetObject(idSelection, OpenMode.ForRead) as CogoPoint;

					if (pt != null)
					{
						// Survey points and ordinary COGO points get different titles; both are
						// then followed by the point number.
						if (pt.IsSurveyPoint)
						{
							strTabTitle = Resources.Resources.TAB_TITLE_SURVEY_POINT;
						}
						else
						{
							strTabTitle = Resources.Resources.TAB_TITLE_COGO_POINT;
						}

						strTabTitle = strTabTitle.Trim();
						// Produces "Title: number", plus " | name" when the point is named. For
						// example, point 12 named "BM" gives "...: 12 | BM", and an unnamed point
						// 12 gives "...: 12".
						strTabTitle = strTabTitle + ": " + pt.PointNumber.ToString();

						if (pt.PointName != string.Empty)
						{
							strTabTitle = strTabTitle + " | " + pt.PointName;
						}
					}
				}
			}
			return strTabTitle;
		} 

		/// <summary>
		/// Adds the name of the first selected point cloud to the title. Any other selection keeps
		/// the plain resource title.
		/// </summary>
		private static string GetPointCloudTabTitle()
		{
			string strTabTitle = Resources.Resources.TAB_TITLE_POINT_CLOUD;

			ObjectIdCollection ids = RibbonServices.getCurrentSelectionSet();
			if (ids.Count == 0)
				return strTabTitle;

			if (ContextRuleHelpers.HasTransactionManager())
			{
				using (ContextRuleHelpers.RibbonTransaction rt = ContextRuleHelpers.StartRibbonTransaction())
				{
					PointCloud pointCloud = rt.GetObject(ids[0], OpenMode.ForRead, true) as PointCloud;
					if (pointCloud != null)
					{
						strTabTitle = strTabTitle.Trim();
						string pointCloudName = GetEntityName(pointCloud);
						if (pointCloudName.Length > 0)
							strTabTitle += ": " + pointCloudName;
					}
				}
			}
			return strTabTitle;
		}

		/// <summary>
		/// Picks the title by an ordinal suffix match on the tab's Id; each layout's plain and
		/// ByPath ids share one title. Any other tab returns an empty string.
		/// </summary>
		private static string GetPressureLayoutTabTitle(ADWin.RibbonTab tab)
		{
			string strTabTitle = "";
			if (tab.Id.EndsWith("ID_ContextPressureNetworkPlanLayout", StringComparison.Ordinal) ||
				tab.Id.EndsWith("ID_ContextPressureNetworkPlanLayoutByPath", StringComparison.Ordinal))
			{
				strTabTitle = Resources.Resources.TAB_TITLE_PRESSURE_PLAN_LAYOUT;
			}
			else if (tab.Id.EndsWith("ID_ContextPressureNetworkProfileLayout", StringComparison.Ordinal) ||
				tab.Id.EndsWith("ID_ContextPressureNetworkProfileLayoutByPath", StringComparison.Ordinal))
			{
				strTabTitle = Resources.Resources.TAB_TITLE_PRESSURE_PROFILE_LAYOUT;
			}
			else
			{
				return strTabTitle;
			}

			strTabTitle = strTabTitle.Trim();
			// The network name comes from LayoutData.CurrentData, not from the selection. It is
			// appended unconditionally, so an empty name still leaves a trailing ": ".
			strTabTitle = strTabTitle + ": " + LayoutData.CurrentData.NetworkName;

			return strTabTitle;
		}

		/// <summary>
		/// Mirrors GetPipeNetworksTabTitle, but resolves the common network with
		/// FindCommonPressureNetwork and swallows runtime exceptions the same way.
		/// </summary>
		private static string GetPressureNetworksTabTitle()
		{
			string strTabTitle = Resources.Resources.TAB_TITLE_PRESSURE_NETWORKS;

			ObjectIdCollection ids = RibbonServices.getCurrentSelectionSet();
			if (ids.Count == 0)
				return strTabTitle;

			ObjectId idPressureNetwork = ObjectId.Null;
			try
			{
				idPressureNetwork = ContextRuleHelpers.FindCommonPressureNetwork(ids);
			}
			catch (Autodesk.AutoCAD.Runtime.Exception)
			{
			}
			if (!idPressureNetwork.IsNull && ContextRuleHelpers.HasTransactionManager())
			{
				using (ContextRuleHelpers.RibbonTransaction rt = ContextRuleHelpers.StartRibbonTransaction())
				{
					Autodesk.Civil.DatabaseServices.Entity pN = rt.GetObject(idPressureNetwork, OpenMode.ForRead, true) as Autodesk.Civil.DatabaseServices.Entity;
					if (pN != null)
					{
						strTabTitle = strTabTitle.Trim();
						string pNName = GetEntityName(pN);
						if (pNName.Length > 0)
							strTabTitle += ": " + pNName;
					}
				}
			}

			return strTabTitle;
		}

		/// <summary>
		/// Chooses the title by AlignmentType. Curb alignments split on IsConnectedAlignment;
		/// Offset and Rail get their own titles; every other type falls back to the general
		/// alignment title.
		/// </summary>
		private static string GetDrefAlignmentTabTitle()
		{
			string strTabTitle = "";

			ObjectIdCollection ids = RibbonServices.getCurrentSelectionSet();
			if (ids.Count == 0)
				return strTabTitle;

			if (ContextRuleHelpers.HasTransactionManager())
			{
				using (ContextRuleHelpers.RibbonTransaction rt = ContextRuleHelpers.StartRibbonTransaction())
				{
					ObjectId idSelection = ids[0];
					Alignment alignment = rt.GetObject(idSelection, OpenMode.ForRead) as Alignment;

					if (alignment != null)
					{
						switch (alignment.AlignmentType)
						{
							case AlignmentType.Curb:	
								if (alignment.IsConnectedAlignment)
								{
									strTabTitle = Resources.Resources.TAB_TITLE_CONNECTED_ALIGNMENT;
								}
								else
								{
									strTabTitle = Resources.Resources.TAB_TITLE_CURBRETURN_ALIGNMENT;
								}
								break;
							case AlignmentType.Offset:
								strTabTitle = Resources.Resources.TAB_TITLE_OFFSET_ALIGNMENT;
								break;
							case AlignmentType.Rail:
								strTabTitle = Resources.Resources.TAB_TITLE_RAIL_ALIGNMENT;
								break;
							default:
								strTabTitle = Resources.Resources.TAB_TITLE_ALIGNMENT;
								break;
						}
						
						strTabTitle = strTabTitle.Trim();
						// alignment.Name is read directly rather than through GetEntityName, so
						// exceptions from reading it are not caught here. The ": " is appended
						// even when the name is empty.
						strTabTitle = strTabTitle + ": " + alignment.Name;
					}
				}
			}
			return strTabTitle;
		}

		/// <summary>
		/// Gives the same titles as the Curb branch of GetDrefAlignmentTabTitle, choosing only on
		/// IsConnectedAlignment and never checking AlignmentType.
		/// </summary>
		private static string GetCurbReturnAlignmentTabTitle()
		{
			string strTabTitle = "";

			ObjectIdCollection ids = RibbonServices.getCurrentSelectionSet();
			if (ids.Count == 0)
				return strTabTitle;

			if (ContextRuleHelpers.HasTransactionManager())
			{
				using (ContextRuleHelpers.RibbonTransaction rt = ContextRuleHelpers.StartRibbonTransaction())
				{
					ObjectId idSelection = ids[0];
					Alignment alignment = rt.GetObject(idSelection, OpenMode.ForRead) as Alignment;

					if (alignment != null)
					{
						if (alignment.IsConnectedAlignment)
						{
							strTabTitle = Resources.Resources.TAB_TITLE_CONNECTED_ALIGNMENT;
						}
						else
						{
							strTabTitle = Resources.Resources.TAB_TITLE_CURBRETURN_ALIGNMENT;
						}
						
						strTabTitle = strTabTitle.Trim();
						strTabTitle = strTabTitle + ": " + alignment.Name;
					}
				}
			}
			return strTabTitle;
		}

		/// <summary>
		/// Looks up the selection tabs listed for the given zero-selection tab. It activates the
		/// first listed tab, in array order, that exists and is visible, then returns true. An
		/// unknown key, a missing ribbon, or no visible match returns false and changes nothing.
		/// </summary>
		private static bool ShowZeroSelectionTab(string strZeroSelTab)
		{
			bool showTab = false;
			string[] selTabs;
			if (kZeroSelTab2SelTabs.TryGetValue(strZeroSelTab, out selTabs))
			{
				if (RibbonExists())
				{
					ADWin.RibbonControl ribbonSSCntrl = Autodesk.AutoCAD.Ribbon.RibbonServices.RibbonPaletteSet.RibbonControl;

					foreach (string strTabId in selTabs)
					{
						// The map stores ids without the ribbon's "CIVIL." prefix, so the prefix
						// is added before each FindTab.
						string strSearchTabId = "CIVIL." + strTabId;

						ADWin.RibbonTab tab = ribbonSSCntrl.FindTab(strSearchTabId);
						if (tab != null && tab.IsVisible)
						{
							tab.IsActive = true;
							showTab = true;
							break;
						}
					}
				}
			}
			return showTab;
		}

		/// <summary>
		/// Takes the part of tab.Id after its last dot; with no dot, LastIndexOf gives -1 and the
		/// whole id is kept. For example, "CIVIL.ID_X" becomes "ID_X". Every zero-selection tab
		/// whose list contains that id is hidden.
		/// </summary>
		private static ADWin.RibbonTab HideZeroSelectionTab(ADWin.RibbonTab tab)
		{
			if (!RibbonExists())
				return null;

			ADWin.RibbonTab previousTab = null;
			ADWin.RibbonControl ribbonSSCntrl = Autodesk.AutoCAD.Ribbon.RibbonServices.RibbonPaletteSet.RibbonControl;

			string strFullTabId = tab.Id;
			int index = strFullTabId.LastIndexOf('.');
			string strTabId = strFullTabId.Substring(index + 1, strFullTabId.Length - index - 1);

			foreach (var entry in kZeroSelTab2SelTabs)
			{
				// Array.Find returns null, the default for string, when no element matches, so the
				// null check means this entry does not list the tab.
				var found = Array.Find<string>(entry.Value, (string str) => { return str == strTabId; });
				if (found != null)
				{
					ADWin.RibbonTab tabToHide = ribbonSSCntrl.FindTab("CIVIL." + entry.Key);
					if (tabToHide != null)
					{
						tabToHide.IsVisible = false;
						previousTab = tabToHide;
					}
				}
			}
			// Returns the last tab hidden, in dictionary enumeration order, or null when none was
			// found.
			return previousTab;
		}

		/// <summary>
		/// Returns false as soon as any selected object is not a subassembly. An empty selection
		/// skips the loop and leaves the answer to UiCmdSubAssembly.CheckValid(op).
		/// </summary>
		public static bool SubassemblyCheckValid(SubassemblyOperationType op)
		{
			foreach (ObjectId id in RibbonServices.getCurrentSelectionSet())
			{
				if (!ContextRuleHelpers.IsDerivedFrom<Subassembly>(id))
					return false;
			}
			return UiCmdSubAssembly.CheckValid(op);
		}

		/// <summary>
		/// Enabled only for exactly one selected assembly, or one subassembly through its
		/// AssemblyId, when that assembly has at least one offset baseline name.
		/// </summary>
		public static bool IsRemoveOffsetEnabled()
		{
			bool baselinesOnOffset = false;

			ObjectIdCollection ids = RibbonServices.getCurrentSelectionSet();

			ObjectId idAssemb = ObjectId.Null;
			if (ids.Count == 1)
			{
				ObjectId idSelection = ids[0];
				if (ContextRuleHelpers.IsDerivedFrom<Assembly>(idSelection))
				{
					idAssemb = idSelection;
				}
				else if (ContextRuleHelpers.IsDerivedFrom<Subassembly>(idSelection))
				{
					if (ContextRuleHelpers.HasTransactionManager())
					{
						// This transaction only resolves the subassembly's parent id. A second
						// transaction below opens the assembly, so a directly selected assembly
						// does not need this step.
						using (ContextRuleHelpers.RibbonTransaction rt = ContextRuleHelpers.StartRibbonTransaction())
						{
							Subassembly subassemblySelection = rt.GetObject(ids[0], OpenMode.ForRead, true) as Subassembly;
							if (subassemblySelection != null)
							{
								idAssemb = subassemblySelection.AssemblyId;
							}
						}
					}
				}
			}
			
			if (!(idAssemb.IsNull) && ContextRuleHelpers.HasTransactionManager())
			{
				using (ContextRuleHelpers.RibbonTransaction rt = ContextRuleHelpers.StartRibbonTransaction())
				{
					Assembly assembliesSelection = rt.GetObject(idAssemb, OpenMode.ForRead, true) as Assembly;
					if (assembliesSelection != null)
					{
						baselinesOnOffset = assembliesSelection.GetOffsetBaselineNames().Length > 0;
					}
				}
			}
			return baselinesOnOffset;
		}

		/// <summary>
		/// Runs when the ribbon palette set is created, registering the palette set, document and
		/// selection-change handlers in that order.
		/// </summary>
		private static void RibbonPaletteSet_Created(object sender, EventArgs e)
		{
			RegisterPaletteSetEventHandlers();
			RegisterDocumentEventHandlers();
			RegisterSelectionCollectionChangedEventHandler();
		}

		private static TabTheme GetTabTheme(string tabRuleTheme)
		{
			// Connect to AutoCAD Ribbon color theme when no custom theme is defined by user
			if (string.IsNullOrEmpty(tabRuleTheme))
			{
				return null;
			}

			var colorTheme = tabRuleTheme;
			// Under a light color theme, custom themes are looked up under a "LightTheme_" key.
			// For example, the rule theme "Green" becomes the key "LightTheme_Green".
			if (ResourcesHelper.IsLightColorTheme())
			{
				colorTheme = "LightTheme_" + tabRuleTheme;
			}

			TabTheme customTabTheme;
			if (TabThemes.CustomThemes.TryGetValue(colorTheme, out customTabTheme))
			{
				return customTabTheme;
			}

			// Construct default built in themes
			if (colorTheme.Equals("Blue", StringComparison.OrdinalIgnoreCase))
			{
				return TabThemes.Blue;
			}

			if (colorTheme.Equals("Cyan", StringComparison.OrdinalIgnoreCase))
			{
				return TabThemes.Cyan;
			}

			if (colorTheme.Equals("Green", StringComparison.OrdinalIgnoreCase))
			{
				return TabThemes.Green;
			}

			if (colorTheme.Equals("Purple", StringComparison.OrdinalIgnoreCase))
			{
				return TabThemes.Purple;
			}

			if (colorTheme.Equals("Yellow", StringComparison.OrdinalIgnoreCase))
			{
				return TabThemes.Yellow;
			}

			// Any name that matches neither a custom theme nor a built-in theme gets Blue.
			return TabThemes.Blue;
		}
	}
}
