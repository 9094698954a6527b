/*
 * Adjusts Civil 3D ribbon tabs each time one is activated. The corridor section editor switches
 * between a rehab layout and its normal layout, and the corridor context tabs gain rehab and
 * transition buttons. The Analyze and pipe network tabs show, hide or enable items according to
 * install flags and the current selection. Panels and buttons are built in code only when their id
 * is not yet found; on later activations they are found by id and only their IsVisible or
 * IsEnabled is changed. Rehab mode and the rehab names are read from the shared
 * UIBindings.CommonProperties, so they reflect application-wide state rather than one drawing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.Civil.DatabaseServices;
using Autodesk.Civil.Windows;
using Autodesk.Windows;
using Themes = Autodesk.Windows.Themes;
#pragma warning disable IDE0130
namespace Autodesk.Civil.UIWindows;
#pragma warning restore IDE0130
public partial class RibbonServices
{

	// Rehab ribbon panel uids used in FindPanel
	private const string UID_PANEL_REHAB_CORRIDOR = "ID_ContextCSV_REHAB_Corridor";
	/// <summary>
	/// Not checked on its own; it is toggled together with the corridor panel once that panel
	/// exists.
	/// </summary>
	private const string UID_PANEL_REHAB_MANAGER = "ID_ContextCSV_REHAB_Manager";

	// Rehab ribbon visibility is global state impacting across drawings so define dll names and overlay subassemblies to check for in method
	// IsRehabCorridorSelected for determining if rehab tab should be shown given selected corridor
	private const string c3dstocksubassembliesdll = "c3dstocksubassemblies.dll";
	/// <summary>
	/// Both names are lower case because the subassembly's file name is lowered before it is
	/// compared with these.
	/// </summary>
	private const string c3dstocksubassemblies_newrehabdll = "c3dstocksubassemblies_newrehab.dll";
	/// <summary>
	/// The class names are compared with plain case-sensitive equality, so each must match
	/// MacroOrClassName exactly.
	/// </summary>
	private const string Overlay_Level_1Lane_1Side = "Subassembly.Overlay_Level_1Lane_1Side";
	private const string Overlay_Mill_Level_1Lane_1Side = "Subassembly.Overlay_Mill_Level_1Lane_1Side";
	private const string Overlay_Mill_1Lane_1Side = "Subassembly.Overlay_Mill_1Lane_1Side";
	private const string Overlay_Mill_Crown = "Subassembly.Overlay_Mill_Crown";
	private const string Overlay_Mill_Level_Crown = "Subassembly.Overlay_Mill_Level_Crown";
	private const string Overlay_Level_Crown = "Subassembly.Overlay_Level_Crown";

	/// <summary>
	/// Uses the corridor panel's presence as the "already built" marker. If it exists, both rehab
	/// panels only get their visibility set. If it does not and bShow is true, the panels are built
	/// and inserted. Hiding before anything is built does nothing.
	/// </summary>
	private static void ShowHideRehabPanels(RibbonTab tab, bool bShow)
	{
		// show or hide existing rehab ribbon panels
		if (tab.FindPanel(UID_PANEL_REHAB_CORRIDOR) != null)
		{
			List<string> panelNames = [UID_PANEL_REHAB_CORRIDOR, UID_PANEL_REHAB_MANAGER];
			panelNames.ForEach(i =>
			{
				RibbonPanel panel = tab.FindPanel(i);
				if (panel != null) { panel.IsVisible = bShow; }
			});

			// Returning here keeps later activations from inserting a second copy of the panels.
			return;
		}

		// When bShow is false and nothing is built yet, no panels are created just to be hidden.
		if (bShow)
		{
			// Insert new panel source panels to show rehab ribbon panels
			RibbonPanel prevPanel = tab.FindPanel("ID_PanelContextCorrSectionEditorNavigate");
			// The info panel is placed relative to the navigate panel, so it is skipped when that
			// panel is missing; the manager panel below is still attempted.
			if (prevPanel != null)
			{
				RibbonPanelSource panelSourceRehabCor = new()
				{
					Title = Resources.Resources.PANEL_TITLE_GENERAL_CORRIDOR_INFOR,
					Id = UID_PANEL_REHAB_CORRIDOR
				};
				RibbonPanel panelRehabCorridor = new()
				{
					Source = panelSourceRehabCor
				};
				// The row panel stacks three label and textbox pairs; each RibbonRowBreak starts a
				// new row.
				RibbonRowPanel rowPanel1 = new();
				RibbonLabel corridorLabel = new()
				{
					Text = Resources.Resources.LABEL_TEXT_CORRIDOR,
					Width = 60 // Downside to using min UI design width as fixed width on panels
				};
				// The textbox is seeded with the current value, and the OneWay binding to
				// UIBindings then follows later changes to RehabCorridorName. It is disabled, so
				// it only displays the name.
				RibbonTextBox corridorNameTextbox = new()
				{
					Id = "CorridorName",
					TextValue = ApplicationServices.Application.UIBindings.CommonProperties.RehabCorridorName,
					TextValueBinding = new Binding()
					{
						Source = ApplicationServices.Application.UIBindings,
						Path = new PropertyPath("CommonProperties.RehabCorridorName"),
						Mode = BindingMode.OneWay
					},
					IsEnabled = false
				};

				RibbonLabel baselineLabel = new()
				{
					Text = Resources.Resources.LABEL_TEXT_BASELINE,
					Width = 60 // Downside to using min UI design width as fixed width on panels
				};
				// Same pattern as the corridor box, bound to RehabBaselineName.
				RibbonTextBox baslineNameTextbox = new()
				{
					Id = "BaselineName",
					TextValue = ApplicationServices.Application.UIBindings.CommonProperties.RehabBaselineName,
					TextValueBinding = new Binding()
					{
						Source = ApplicationServices.Application.UIBindings,
						Path = new PropertyPath("CommonProperties.RehabBaselineName"),
						Mode = BindingMode.OneWay
					},
					IsEnabled = false
				};

				RibbonLabel regionLabel = new()
				{
					Text = Resources.Resources.LABEL_TEXT_REGION,
					Width = 60 // Downside to using min UI design width as fixed width on panels
				};
				// Same pattern again, bound to RehabRegionName.
				RibbonTextBox regionNameTextbox = new()
				{
					Id = "RegionName",
					TextValue = ApplicationServices.Application.UIBindings.CommonProperties.RehabRegionName,
					TextValueBinding = new Binding()
					{
						Source = ApplicationServices.Application.UIBindings,
						Path = new PropertyPath("CommonProperties.RehabRegionName"),
						Mode = BindingMode.OneWay
					},
					IsEnabled = false
				};

				// The order of Items gives the layout: label then textbox on each row, with breaks
				// between rows.
				rowPanel1.Items.Add(corridorLabel);
				rowPanel1.Items.Add(corridorNameTextbox);
				rowPanel1.Items.Add(new RibbonRowBreak());
				rowPanel1.Items.Add(baselineLabel);
				rowPanel1.Items.Add(baslineNameTextbox);
				rowPanel1.Items.Add(new RibbonRowBreak());
				rowPanel1.Items.Add(regionLabel);
				rowPanel1.Items.Add(regionNameTextbox);

				RibbonRowPanel rowPanel2 = new();

				// A large vertical button that passes its CommandParameter to
				// AeccRibbonCommandHandler when clicked.
				RibbonButton addRegionButton = new()
				{
					Size = RibbonItemSize.Large,
					Orientation = System.Windows.Controls.Orientation.Vertical,
					CommandHandler = new AeccRibbonCommandHandler(),
					CommandParameter = "_AECCVECSADDREHABREGION",
					Text = Resources.Resources.ADD_REGION_TEXT,
					ShowText = true,
					ToolTip = new RibbonToolTip()
					{
						Title = Resources.Resources.ADD_REGION_TITLE,
						Content = Resources.Resources.ADD_REGION_CONTENT,
						Command = "VECSADDREHABREGION"
					},
					ImageBinding = new Binding()
					{
						Source = Themes.ThemeManager.ImageSources,
						Path = new PropertyPath("Images[res:///c3d.dll/$10/$CORRIDOR_ADD_REGION_16]")
					},
					LargeImageBinding = new Binding()
					{
						Source = Themes.ThemeManager.ImageSources,
						Path = new PropertyPath("Images[res:///c3d.dll/$10/$CORRIDOR_ADD_REGION_32]")
					}
				};

				rowPanel2.Items.Add(addRegionButton);

				panelSourceRehabCor.Items.Add(rowPanel1);
				panelSourceRehabCor.Items.Add(rowPanel2);

				// Inserting at the navigate panel's own index places the new panel just before it.
				// For example, if navigate is at index 3, the new panel takes 3 and navigate moves
				// to 4.
				int prevPanelIndex = tab.Panels.IndexOf(prevPanel);
				tab.Panels.Insert(prevPanelIndex, panelRehabCorridor);
			}

			// The manager panel is placed just before this panel, and only when this panel is
			// present.
			RibbonPanel panelRehab = tab.FindPanel("ID_PanelContextSharedAnalyze3");
			if (panelRehab != null)
			{
				RibbonPanelSource panelSourceRehab = new()
				{
					Title = Resources.Resources.PANEL_TITLE_REHAB_EDIT_TOOLS,
					Id = UID_PANEL_REHAB_MANAGER
				};
				RibbonPanel rehabPanel = new()
				{
					Source = panelSourceRehab
				};

				RibbonButton rehabParametersButton = new()
				{
					Size = RibbonItemSize.Standard,
					Orientation = System.Windows.Controls.Orientation.Horizontal,
					CommandHandler = new AeccRibbonCommandHandler(),
					CommandParameter = "_AECCVECSREHABPARAMETERS",
					Text = Resources.Resources.REHAB_PARAMETERS_TEXT,
					ShowText = true,
					ToolTip = new RibbonToolTip()
					{
						Title = Resources.Resources.REHAB_PARAMETERS_TITLE,
						Content = Resources.Resources.REHAB_PARAMETERS_CONTENT,
						ExpandedContent = Resources.Resources.REHAB_PARAMETERS_EXPANDED_CONTENT,
						Command = "VECSREHABADJUSTPARAMETERS",
						IsHelpEnabled = true,
						HelpTopic = "VecsRehabParameters"
					},
					ImageBinding = new Binding()
					{
						Source = Themes.ThemeManager.ImageSources,
						Path = new PropertyPath("Images[res:///c3d.dll/$10/$REHAB_PARAMETERS_PALETTE_16]")
					},
					LargeImageBinding = new Binding()
					{
						Source = Themes.ThemeManager.ImageSources,
						Path = new PropertyPath("Images[res:///c3d.dll/$10/$REHAB_PARAMETERS_PALETTE_32]")
					}
				};

				RibbonButton rehabManagerButton = new()
				{
					Size = RibbonItemSize.Standard,
					Orientation = System.Windows.Controls.Orientation.Horizontal,
					CommandHandler = new AeccRibbonCommandHandler(),
					CommandParameter = "_AECCREHABMANAGER",
					Text = Resources.Resources.REHAB_MANAGER_TEXT,
					ShowText = true,
					ToolTip = new RibbonToolTip()
					{
						Title = Resources.Resources.REHAB_MANAGER_TITLE,
						Content = Resources.Resources.REHAB_MANAGER_CONTENT,
						ExpandedContent = Resources.Resources.REHAB_MANAGER_EXPANDED_CONTENT,
						Command = "REHABMANAGER",
						IsHelpEnabled = true,
						HelpTopic = "RehabManager"
					},
					ImageBinding = new Binding()
					{
						Source = Themes.ThemeManager.ImageSources,
						Path = new PropertyPath("Images[res:///c3d.dll/$10/$REHAB_REPORT_MANAGER_16]")
					},
					LargeImageBinding = new Binding()
					{
						Source = Themes.ThemeManager.ImageSources,
						Path = new PropertyPath("Images[res:///c3d.dll/$10/$REHAB_REPORT_MANAGER_32]")
					}
				};

				// The row break puts the two standard-size buttons on separate rows.
				panelSourceRehab.Items.Add(rehabParametersButton);
				panelSourceRehab.Items.Add(new RibbonRowBreak());
				panelSourceRehab.Items.Add(rehabManagerButton);

				// Same insert-before pattern as the corridor info panel.
				int prevPanelIndex = tab.Panels.IndexOf(panelRehab);
				tab.Panels.Insert(prevPanelIndex, rehabPanel);
			}
		}
	}

	/// <summary>
	/// Toggles the normal section editor panels; ids that are not found are skipped.
	/// </summary>
	private static void ShowHideCSVPanels(RibbonTab tab, bool bShow)
	{
		List<string> panelNames = ["ID_PanelContextCorrSectionEditorBaselines", "ID_PanelContextCorrSectionEditorModify"];
		panelNames.ForEach(i =>
		{
			RibbonPanel panel = tab.FindPanel(i);
			if (panel != null) { panel.IsVisible = bShow; }
		});
	}

	/// <summary>
	/// Toggles the station filter and station entry items; these are hidden in rehab mode.
	/// </summary>
	private static void ShowHideStationSelectionButtons(RibbonTab tab, bool bShow)
	{
		// Station slider option or manual entry of station
		RibbonPanel panelStation = tab.FindPanel("ID_PanelContextCorrSectionEditorNavigate");
		// Without the navigate panel there are no station items to change.
		if (panelStation == null) { return; }
		List<string> itemNames = ["RBNU_CSV_STATION_FILTER", "AECC_VecsSpecifyStation", "AECC_VecsInsertAtIntSta"];
		itemNames.ForEach(i =>
		{
			RibbonItem item = panelStation.FindItem(i);
			if (item != null) { item.IsVisible = bShow; }
		});
	}

	/// <summary>
	/// Every activation sets the title and all three groups of items, so switching rehab mode
	/// between activations flips the whole layout. The rehab panels are built the first time rehab
	/// mode is active.
	/// </summary>
	private static void OnCSVTabActivated(RibbonTab tab)
	{
		// Reads the shared application-wide flag, not a property of this tab.
		if (ApplicationServices.Application.UIBindings.CommonProperties.IsCorridorSectionViewForRehab)
		{
			tab.Title = Resources.Resources.TAB_TITLE_REHAB_CORRIDOR_EDITOR;

			ShowHideCSVPanels(tab, false);
			ShowHideRehabPanels(tab, true);
			ShowHideStationSelectionButtons(tab, false);
		}
		else
		{
			tab.Title = Resources.Resources.TAB_TITLE_SECTION_EDITOR;
			ShowHideCSVPanels(tab, true);
			ShowHideRehabPanels(tab, false);
			ShowHideStationSelectionButtons(tab, true);
		}
	}

	/// <summary>
	/// Makes sure the modify panel holds the Edit Rehab Corridor and corridor transition buttons,
	/// and sets whether the rehab button is enabled for the current selection.
	/// </summary>
	private static void OnCorridorContextTabActivated(RibbonTab tab)
	{
		// Add Edit Rehab Corridor ribbon button
		// Idea is to always show but enable/disable because panel is added to all
		// right click ribbon menus
		// If it is a rehab corridor, then will be enabled and launch the proper command

		// for tab id name: ID_ContextCorridorSelectMultiple and ID_ContextCorridorSelectSingle

		RibbonPanel modifyPanel = tab.FindPanel("ID_PanelContextCorridorModify");
		if (modifyPanel == null) { return; }

		// The lookup by id in the panel source is what stops the button being inserted again on
		// every activation.
		RibbonItem editRehabCorridor = modifyPanel.Source.Items.FirstOrDefault(i => i.Id == "AECC_EditRehabCorridor");

		// Default to true
		bool isRehabCorSelected = true;
		// Only the single-selection tab runs the subassembly scan. For the multi-select tab the
		// default of true stays, so the button stays enabled there.
		if (tab.Id.EndsWith("ID_ContextCorridorSelectSingle", StringComparison.Ordinal))
		{
			// Only for single selected corridor to save performance
			isRehabCorSelected = IsRehabCorridorSelected();
		}

		// Returning from this branch means the transition-button block below runs only on the
		// activation that creates the rehab button.
		if (editRehabCorridor != null)
		{
			editRehabCorridor.IsEnabled = isRehabCorSelected;
			return;
		}
		else
		{
			RibbonButton editRehabCorridorButton = new()
			{
				Id = "AECC_EditRehabCorridor",
				Size = RibbonItemSize.Large,
				Orientation = System.Windows.Controls.Orientation.Vertical,
				CommandHandler = new AeccRibbonCommandHandler(),
				CommandParameter = "_AECCEDITREHABCORRIDOR",
				Text = Resources.Resources.EDIT_REHAB_CORRIDOR_TEXT,
				ShowText = true,
				ToolTip = new RibbonToolTip()
				{
					Title = Resources.Resources.EDIT_REHAB_CORRIDOR_TITLE,
					Content = Resources.Resources.EDIT_REHAB_CORRIDOR_CONTENT,
					ExpandedContent = Resources.Resources.EDIT_REHAB_CORRIDOR_EXPANDED_CONTENT,
					Command = "EDITREHABCORRIDOR",
					IsHelpEnabled = true,
					HelpTopic = "EditRehabCorridor"
				},
				ImageBinding = new Binding()
				{
					Source = Themes.ThemeManager.ImageSources,
					Path = new PropertyPath("Images[res:///c3d.dll/$10/$REHAB_EDIT_CORRIDOR_16]")
				},
				LargeImageBinding = new Binding()
				{
					Source = Themes.ThemeManager.ImageSources,
					Path = new PropertyPath("Images[res:///c3d.dll/$10/$REHAB_EDIT_CORRIDOR_32]")
				},
				IsEnabled = isRehabCorSelected
			};

			// Index 0 makes the rehab button the first item in the modify panel.
			modifyPanel.Source.Items.Insert(0, editRehabCorridorButton);
		}

		// The transition button is added only if its id is absent, and it is always enabled.
		RibbonItem editTransition = modifyPanel.Source.Items.FirstOrDefault(i => i.Id == "AECC_EditCorridorTransition");
		if (editTransition == null)
		{
			RibbonButton editTransitionButton = new()
			{
				Id = "AECC_EditCorridorTransition",
				Size = RibbonItemSize.Large,
				Orientation = System.Windows.Controls.Orientation.Vertical,
				CommandHandler = new AeccRibbonCommandHandler(),
				CommandParameter = "_EDITCORRIDORTRANSITION",
				Text = Resources.Resources.EDIT_CORRIDOR_TRANSITION_TEXT,
				ShowText = true,
				ToolTip = new RibbonToolTip()
				{
					Title = Resources.Resources.EDIT_CORRIDOR_TRANSITION_TITLE,
					Content = Resources.Resources.EDIT_CORRIDOR_TRANSITION_CONTENT,
					ExpandedContent = Resources.Resources.EDIT_CORRIDOR_TRANSITION_EXPANDED_CONTENT,
					Command = "EDITCORRIDORTRANSITION",
					IsHelpEnabled = true,
					HelpTopic = "EditCorridorTransition"
				},
				ImageBinding = new Binding()
				{
					Source = ObservableThemedResourceImageSource.Instance,
					Path = new PropertyPath("Images[CORRIDOR_TRANSITION_SMALL]")
				},
				LargeImageBinding = new Binding()
				{
					Source = ObservableThemedResourceImageSource.Instance,
					Path = new PropertyPath("Images[CORRIDOR_TRANSITION_LARGE]")
				},
				IsEnabled = true
			};

			// Index 1 places it right after the rehab button inserted at index 0.
			modifyPanel.Source.Items.Insert(1, editTransitionButton);
		}
	}

	/// <summary>
	/// Returns true at the first match. A match needs exactly one selected object, a transaction
	/// manager, a Corridor, and a baseline that needs processing and is not feature-line based.
	/// That baseline needs a region that needs processing, whose assembly holds a subassembly from
	/// one of the two stock dlls with one of the six overlay class names.
	/// </summary>
	private static bool IsRehabCorridorSelected()
	{
		// Requiring a count of exactly one keeps the scan off multi-object selections.
		ObjectIdCollection corridors = getCurrentSelectionSet();
		// Need to force single selection for rehab to have user insert viewport for rehab tab
		if (corridors.Count == 1)
		{
			// Without a transaction manager no objects can be opened, so the method falls through
			// to false.
			if (ContextRuleHelpers.HasTransactionManager())
			{
				// The using block disposes the ribbon transaction on every path out, including the
				// early return true.
				using (ContextRuleHelpers.RibbonTransaction tr = ContextRuleHelpers.StartRibbonTransaction())
				{
					// Hard build dependency that it is a Corridor object because we check the subassembly properties.
					Corridor? corridor = tr.GetObject(corridors[0], OpenMode.ForRead, true) as Corridor;
					if (corridor != null)
					{
						foreach (Baseline baseline in corridor.Baselines)
						{
							// Comparing with != true lets every result other than true through as
							// "not feature-line based".
							if (baseline.NeedsProcessing
								&& baseline.IsFeatureLineBased() != true)
							{
								foreach (BaselineRegion baselineRegion in baseline.BaselineRegions)
								{
									if (baselineRegion.NeedsProcessing)
									{
										// Each region's assembly is opened read-only, and every
										// group's subassemblies are checked.
										foreach (AssemblyGroup assemblyGroup in ((Assembly)tr.GetObject(baselineRegion.AssemblyId, OpenMode.ForRead)).Groups)
										{
											foreach (ObjectId ssmId in assemblyGroup.GetSubassemblyIds())
											{
												Subassembly subassembly = (Subassembly)tr.GetObject(ssmId, OpenMode.ForRead);
												// GetFileName drops the folder, and lowering makes
												// the dll check case-insensitive. For example, a
												// path ending in C3DStockSubassemblies.dll becomes
												// c3dstocksubassemblies.dll and matches the first
												// constant.
												string dllName = Path.GetFileName(subassembly.GeometryGenerator.ProjectOrAssemblyName);
												if (dllName != null)
												{
													dllName = dllName.ToLower();
												}
												string subassemblyName = subassembly.GeometryGenerator.MacroOrClassName;
												// Both the dll and the class name must match; an
												// overlay class name from another dll does not
												// count.
												if ((dllName == c3dstocksubassembliesdll || dllName == c3dstocksubassemblies_newrehabdll) &&
													(subassemblyName == Overlay_Level_1Lane_1Side || subassemblyName == Overlay_Mill_Level_1Lane_1Side ||
													 subassemblyName == Overlay_Mill_1Lane_1Side || subassemblyName == Overlay_Mill_Crown ||
													 subassemblyName == Overlay_Mill_Level_Crown || subassemblyName == Overlay_Level_Crown))
												{
													return true;
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}

		// Reached for zero or several selected objects, a missing transaction manager, a
		// non-corridor object, or no matching subassembly.
		return false;
	}

	/// <summary>
	/// Updates Analyze tab visibility from the shared CommonProperties flags on each activation.
	/// </summary>
	private static void OnAnalyzeTabActivated(RibbonTab tab)
	{
		var cp = ApplicationServices.Application.UIBindings.CommonProperties;

		// Civil panel to hide from civil 3d offering
		var panel = tab.FindPanel("ID_PanelCivil3DAnalyzeQTO");
		// The quantity takeoff panel is shown only when IsCivil3D is true.
		if (panel != null)
		{
			panel.IsVisible = cp.IsCivil3D;
		}

		// Hydraflow panel buttons
		// These are built-in UI commands which look for buttons with specific Ids in the Analyze tab
		SetItemIsVisible(tab, "AECC_LaunchStormSewers", cp.IsInstalled_HHStormSewers);
		SetItemIsVisible(tab, "AECC_LaunchHydrographs", cp.IsInstalled_HHHydrographs);
		SetItemIsVisible(tab, "AECC_LaunchExpress", cp.IsInstalled_HHExpress);
	}

	/// <summary>
	/// Applies the Hydraflow install flags, fills in the reset-connection tooltip, and enables or
	/// disables the modify panel by the selection's read-only state.
	/// </summary>
	private static void OnPipeNetworkContextTabActivated(RibbonTab tab)
	{
		var cp = ApplicationServices.Application.UIBindings.CommonProperties;

		// Hydraflow buttons
		// These are built-in UI commands which look for buttons with specific Ids in the pipe network context tab
		SetItemIsVisible(tab, "AECC_EditInStormSewers", cp.IsInstalled_HHStormSewers);
		SetItemIsVisible(tab, "AECC_LaunchStormSewers", cp.IsInstalled_HHStormSewers);
		SetItemIsVisible(tab, "AECC_LaunchHydrographs", cp.IsInstalled_HHHydrographs);
		SetItemIsVisible(tab, "AECC_LaunchExpress", cp.IsInstalled_HHExpress);

		// Add tooltips for the Change Pipe Connection button
		AddExpandedTooltipForResetConnection(tab);

		// Enable/Disable UI items
		RibbonPanel modifyPipeNetworkPanel = tab.FindPanel("ID_PanelContextPipeNetworkModify1");
		if (modifyPipeNetworkPanel != null)
		{
			// Items are enabled unless the selected entity is a read-only reference.
			bool enableContextItem = !IsCurrentSelectionEntReadonlyReference();

			// No SELECTED_OBJECT_IDS as modifyPipeNetworkPanel is shown only for single selection.
			// PipeNetworkContextRibbonUICommandHandlers uses PIPE_NETWORK_ID to interate through the network.
			EnablePipeNetworkContextualRibbon(modifyPipeNetworkPanel.Source.Items,
			enableContextItem);
		}
	}

	/// <summary>
	/// Enables or disables every item of the pipe network modify panel, including the items of its
	/// row panels and split buttons.
	/// </summary>
	private static void EnablePipeNetworkContextualRibbon(RibbonItemCollection items, bool enable)
	{
		// Each item is set first, and then the children of row panels and split buttons are set
		// recursively. Other container types are not descended into.
		foreach (RibbonItem item in items)
		{
			item.IsEnabled = enable;
			if (item is RibbonRowPanel rowPanel)
			{
				EnablePipeNetworkContextualRibbon(rowPanel.Items, enable);
			}
			else if (item is RibbonSplitButton splitButton)
			{
				EnablePipeNetworkContextualRibbon(splitButton.Items, enable);
			}
		}
	}

	/// <summary>
	/// Gives the Change Pipe Connection button's tooltip its expanded text, unless it has one.
	/// </summary>
	private static void AddExpandedTooltipForResetConnection(RibbonTab tab)
	{
		// Nothing happens when the item is missing or its tooltip is not a RibbonToolTip. Existing
		// expanded content is left alone, so repeated activations do not overwrite it.
		if (tab.FindItem("AECC_ResetConnection", true)?.ToolTip is RibbonToolTip toolTip && toolTip.ExpandedContent == null)
		{
			toolTip.ExpandedContent = Resources.Resources.RESET_CONNECTION_EXPANDED_CONTENT;
		}
	}
}
