/*
 * Adjusts the ribbon each time a tab becomes active. OnTabActivated is the entry point: it runs
 * shared setup on every tab, then picks at most one tab-specific handler by matching the end of
 * the tab id. After that it refreshes the profile projection tab title, the two shared edit panels
 * and the reference commands, and records a waypoint. The builders here first look up their
 * buttons by Id or UID, so activating a tab again reuses what an earlier activation inserted
 * instead of adding duplicates. Visibility and enabled state are recomputed on every activation
 * from the current selection, drawing and UI bindings.
 */
using System;
using System.Linq;
using Autodesk.Civil.AeccUiMgd;
using Autodesk.Civil.UIWindows.Data;
using Autodesk.Windows;
using Autodesk.Windows.Themes;
using RibbonCommandButton = Autodesk.AutoCAD.Ribbon.RibbonCommandButton;

namespace Autodesk.Civil.UIWindows
{
  public partial class RibbonServices
  {
    #region Private Methods

    /// <summary>
    /// Swaps the crossing-specific controls in and out on the profile projection tab. When the
    /// pickfirst selection is a single profile crossing, the add-label button and item RBN_00738566
    /// are hidden and the crossing split button is shown, and it is built the first time it is
    /// needed. Otherwise the first two are shown again and the split button is hidden. Each step
    /// checks its panel and item for null, so a tab lacking either panel just skips that part.
    /// </summary>
    private static void OnProfileProjectionContextTabActivated(RibbonTab tab)
    {
      // Both panels are looked up once here and may be null; every later use is guarded.
      RibbonPanel panelContextProfileLabels1 = tab.FindPanel("ID_PanelContextProfileLabels1");
      RibbonPanel panelModifyProjectedObject = tab.FindPanel("ID_PanelContextProfileModifyProjectedObject");

      // The selection is read from the editor at activation time, so the branch reflects what is
      // selected when the tab opens.
      if (RibbonServices.IsProfileCrossingSelected())
      {
        if (panelContextProfileLabels1 != null)
        {
          var addLabelButton = panelContextProfileLabels1.Source.Items.FirstOrDefault(i => i.Id == "AECC_AddProjectionLabel");
          if (addLabelButton != null)
          {
            addLabelButton.IsVisible = false;
          }
        }

        if (panelModifyProjectedObject != null)
        {
          var ribbonProfileCrossingPropertiesButton = panelModifyProjectedObject.Source.Items.FirstOrDefault(i => i.Id == "RBN_00738566");
          if (ribbonProfileCrossingPropertiesButton != null)
          {
            ribbonProfileCrossingPropertiesButton.IsVisible = false;
          }

          // The as-cast means an item with this UID that is not a RibbonSplitButton yields null,
          // which leads to building a new split button.
          var crossingPropertiesSplitButton = panelModifyProjectedObject.Source.Items.FirstOrDefault(i => i.UID== "UID_CrossingPropertiesSplitButton") as RibbonSplitButton;
          if (crossingPropertiesSplitButton != null)
          {
            // An earlier activation already inserted the split button, so showing it is all that
            // is needed; returning here ends the method, since nothing follows the outer branch.
            crossingPropertiesSplitButton.IsVisible = true;
            return;
          }

          // The split button for editing crossing objects does not exist yet so create it.
          crossingPropertiesSplitButton = new RibbonSplitButton
          {
            UID = "UID_CrossingPropertiesSplitButton",
            Size = RibbonItemSize.Large,
            Orientation = System.Windows.Controls.Orientation.Vertical,
            Text = Autodesk.Civil.UIWindows.Resources.Resources.EDIT_CROSSING_PROPERTIES_TEXT,
            ShowText = true,
            ImageBinding = new System.Windows.Data.Binding()
            {
              Source = ThemeManager.ImageSources,
              Path = new System.Windows.PropertyPath("Images[res:///c3d.dll/$10/$CROSSING_PROPERTIES_16]")
            },
            LargeImageBinding = new System.Windows.Data.Binding()
            {
              Source = ThemeManager.ImageSources,
              Path = new System.Windows.PropertyPath("Images[res:///c3d.dll/$10/$CROSSING_PROPERTIES_32]")
            }
          };

          // The first child runs _AeccProjectionObjectProperties through AeccRibbonCommandHandler;
          // its text and images are the same ones given to the split button above.
          RibbonCommandButton editCrossingPropertiesButton =
              new RibbonCommandButton
              {
                UID = "UID_CrossingPropertiesButton",
                Size = RibbonItemSize.Large,
                Orientation = System.Windows.Controls.Orientation.Vertical,
                Text = Autodesk.Civil.UIWindows.Resources.Resources.EDIT_CROSSING_PROPERTIES_TEXT,
                CommandHandler = new AeccRibbonCommandHandler(),
                CommandParameter = "_AeccProjectionObjectProperties",
                ShowText = true,
                ToolTip = new RibbonToolTip
                {
                  Title = Autodesk.Civil.UIWindows.Resources.Resources.EDIT_CROSSING_PROPERTIES_TITLE,
                  Content = Autodesk.Civil.UIWindows.Resources.Resources.EDIT_CROSSING_PROPERTIES_CONTENT,
                  ExpandedContent = Autodesk.Civil.UIWindows.Resources.Resources.EDIT_CROSSING_PROPERTIES_EXPANDED,
                  Command = "ProfileViewCrossingProperties",
                  HelpTopic = "CrossingObjectProperties",
                  HelpSource = RibbonServices.TheHelpSource,
                  IsHelpEnabled = true
                },
                ImageBinding = new System.Windows.Data.Binding()
                {
                  Source = ThemeManager.ImageSources,
                  Path = new System.Windows.PropertyPath("Images[res:///c3d.dll/$10/$CROSSING_PROPERTIES_16]")
                },
                LargeImageBinding = new System.Windows.Data.Binding()
                {
                  Source = ThemeManager.ImageSources,
                  Path = new System.Windows.PropertyPath("Images[res:///c3d.dll/$10/$CROSSING_PROPERTIES_32]")
                }
              };

          // The second child runs _AeccEditProjectionStyle and uses the projection style images
          // rather than the crossing properties ones.
          RibbonCommandButton editCrossingStyleButton =
              new RibbonCommandButton
              {
                UID = "UID_EditCrossingStyleButton",
                Size = RibbonItemSize.Large,
                Orientation = System.Windows.Controls.Orientation.Vertical,
                Text = Autodesk.Civil.UIWindows.Resources.Resources.EDIT_CROSSING_STYLE_TEXT,
                CommandHandler = new AeccRibbonCommandHandler(),
                CommandParameter = "_AeccEditProjectionStyle",
                ShowText = true,
                ToolTip = new RibbonToolTip
                {
                  Title = Autodesk.Civil.UIWindows.Resources.Resources.EDIT_CROSSING_STYLE_TITLE,
                  Content = Autodesk.Civil.UIWindows.Resources.Resources.EDIT_CROSSING_STYLE_CONTENT,
                  ExpandedContent = Autodesk.Civil.UIWindows.Resources.Resources.EDIT_CROSSING_STYLE_EXPANDED,
                  Command = "EditCrossingStyle",
                  HelpTopic = "EditCrossingStyle",
                  HelpSource = RibbonServices.TheHelpSource,
                  IsHelpEnabled = true
                },
                ImageBinding = new System.Windows.Data.Binding()
                {
                  Source = ThemeManager.ImageSources,
                  Path = new System.Windows.PropertyPath("Images[res:///c3d.dll/$10/$PROJECTION_STYLE_16]")
                },
                LargeImageBinding = new System.Windows.Data.Binding()
                {
                  Source = ThemeManager.ImageSources,
                  Path = new System.Windows.PropertyPath("Images[res:///c3d.dll/$10/$PROJECTION_STYLE_32]")
                }
              };


          // The order of adding sets the order in the split button's item list: properties first,
          // style second.
          crossingPropertiesSplitButton.Items.Add(editCrossingPropertiesButton);
          crossingPropertiesSplitButton.Items.Add(editCrossingStyleButton);

          // Inserting at index 0 puts the split button ahead of every existing item in the panel;
          // later activations find it by UID instead of creating another.
          panelModifyProjectedObject.Source.Items.Insert(0, crossingPropertiesSplitButton);
        }
      }
      else
      {
        // No single profile crossing is selected, so the crossing changes are undone: the
        // add-label button and RBN_00738566 become visible again.
        if (panelContextProfileLabels1 != null)
        {
          var addLabelButton = panelContextProfileLabels1.Source.Items.FirstOrDefault(i => i.Id == "AECC_AddProjectionLabel");
          if (addLabelButton != null)
          {
            addLabelButton.IsVisible = true;
          }
        }

        if (panelModifyProjectedObject != null)
        {
          var crossingPropertiesPanel = panelModifyProjectedObject.Source.Items.FirstOrDefault(i => i.Id == "RBN_00738566");
          if (crossingPropertiesPanel != null)
          {
            crossingPropertiesPanel.IsVisible = true;
          }

          // No cast is used here, so any item carrying this UID is hidden; if it was never built,
          // nothing happens.
          var crossingPropertiesSplitButton = panelModifyProjectedObject.Source.Items.FirstOrDefault(i => i.UID == "UID_CrossingPropertiesSplitButton");
          if (crossingPropertiesSplitButton != null)
          {
            crossingPropertiesSplitButton.IsVisible = false;
          }
        }
      }
    }

    /// <summary>
    /// Returns true only when the implied (pickfirst) selection of the active editor succeeds with
    /// exactly one object whose class is that of ProfileCrossing. No active editor, a failed
    /// prompt, or a selection of two or more objects all give false. For example, one crossing plus
    /// one other object gives Count 2 and so false.
    /// </summary>
    private static bool IsProfileCrossingSelected()
    {
      var retValue = false;
      var editor = Autodesk.Civil.Windows.ContextRuleHelpers.GetActiveEditor();
      if (editor != null)
      {
        var res = editor.SelectImplied();
        if (res.Status == Autodesk.AutoCAD.EditorInput.PromptStatus.OK && res.Value.Count == 1)
        {
          var classToCompare = Autodesk.AutoCAD.Runtime.RXObject.GetClass(typeof(Autodesk.Civil.DatabaseServices.ProfileCrossing));
          // The object's class is compared to the ProfileCrossing class with ==, not through an
          // IsDerivedFrom check.
          retValue = res.Value[0].ObjectId.ObjectClass == classToCompare;
        }
      }
      return retValue;
    }

    /// <summary>
    /// When CommonProperties.IsCivil3D is false, the panels of the commands that are missing are
    /// disabled. Each tab id is checked once.
    /// </summary>
    private static void DisableSubsetCmdButtonsForTab(RibbonTab tab)
    {
      // IsCivil3D is tested first, so when it is true the || short-circuits and the tab id is
      // never added to s_checkedTabs. When it is false, s_checkedTabs.Add reporting a repeat id
      // makes this return skip work already done for that tab.
      if (ApplicationServices.Application.UIBindings.CommonProperties.IsCivil3D || !s_checkedTabs.Add(tab.Id))
      {
        return;
      }

      // Exactly these three panels are switched off through SetTogglePanelEnable with false.
      foreach (var panelId in new[] { Constants.ID_PanelContextSurfaceTools, Constants.ID_PanelCivil3DOutputExport, Constants.ID_PanelSharedViews })
      {
        SetTogglePanelEnable(tab, panelId, false);
      }
    }

    private static void OnSharedEditGeometryPanelActivated(RibbonTab tab)
    {
      // Row 0 of kTogglePanels is tied to the IsEditGeometryPanelVisible binding.
      OnSharedEditPanelActivated(tab, 0, ApplicationServices.Application.UIBindings.CommonProperties.IsEditGeometryPanelVisible);
    }

    private static void OnSharedEditElevationsPanelActivated(RibbonTab tab)
    {
      // Row 1 of kTogglePanels is tied to the IsEditElevationsPanelVisible binding.
      OnSharedEditPanelActivated(tab, 1, ApplicationServices.Application.UIBindings.CommonProperties.IsEditElevationsPanelVisible);
    }

    /// <summary>
    /// On a tab whose toggle panels SetInitialTogglePanelDisplay set up, the shared panel of row
    /// 'row' of kTogglePanels follows its shared flag. Its toggle button shows whether the panel
    /// is visible.
    /// </summary>
    private static void OnSharedEditPanelActivated(RibbonTab tab, int row, bool isVisible)
    {
      // Column 0 of the row holds the panel id and column 1 the toggle button id; a tab without
      // the panel is left unchanged, including its toggle button.
      RibbonPanel panel = tab.FindPanel(kTogglePanels[row, 0]);
      if (panel == null)
      {
        return;
      }

      // The shared flag is applied only once GetLocalRibbonData reports Init for this tab; before
      // that the panel keeps whatever visibility it already has.
      if (GetLocalRibbonData(tab).Init)
      {
        panel.IsVisible = isVisible;
      }

      // The toggle is synced from panel.IsVisible rather than from isVisible, so it matches the
      // panel even when the flag was not applied; the pattern match also skips an item that is
      // missing or is not a RibbonToggleButton.
      if (tab.FindItem(kTogglePanels[row, 1], true) is RibbonToggleButton toggleButton)
      {
        toggleButton.IsChecked = panel.IsVisible;
      }
    }

    /// <summary>
    /// While the current drawing is in a cloud drive and the user is not authorized, the
    /// reference commands of the active tab are disabled; otherwise they are enabled.
    /// </summary>
    private static void UpdateRibbonItemsForC4C3D()
    {
      // Both the current document and the active ribbon tab are required; if either is missing,
      // nothing changes.
      var document = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.CurrentDocument;
      var activeTab = Autodesk.AutoCAD.Ribbon.RibbonServices.RibbonPaletteSet.RibbonControl.ActiveTab;
      if (document == null || activeTab == null)
      {
        return;
      }

      // The commands are enabled unless both of these hold: the document name lies in a drive
      // known to DesktopConnectorDrive, and IsC4C3DAuthorized returns false. A drawing outside
      // those drives stays enabled without any authorization call, because the || short-circuits.
      bool isEnabled = !AeccDesktopConnector.DesktopConnectorDrive.IsFileInDrives(document.Name) || WebServiceUtils.IsC4C3DAuthorized();
      // Only these three items on the active tab are touched; any that are not found are skipped,
      // so tabs without reference commands are unaffected.
      foreach (var itemId in new[] { "AECC_SynchronizeReferences", "AECC_PromoteShortCuts", "AECC_PromoteDataReference" })
      {
        RibbonItem item = activeTab.FindItem(itemId, true);
        if (item != null)
        {
          item.IsEnabled = isEnabled;
        }
      }
    }

    /// <summary>
    /// Appends a line-style separator after the last item of the given panel source.
    /// </summary>
    private static void CreateRibbonSeparator(RibbonPanelSource tcPanelSource)
    {
      var ribbonSeparator = new RibbonSeparator
      {
        SeparatorStyle = RibbonSeparatorStyle.Line
      };
      tcPanelSource.Items.Add(ribbonSeparator);
    }


    /// <summary>
    /// Runs when a ribbon tab becomes active; a null tab does nothing at all, not even the
    /// waypoint.
    /// </summary>
    private static void OnTabActivated(RibbonTab tab)
    {
      if (tab != null)
      {
        // This shared setup runs on every tab before any handler: subset panels are disabled, the
        // surface reference reactor is removed, and the toggle panels get their initial display.
        RibbonServices.DisableSubsetCmdButtonsForTab(tab);
        SurfaceReferenceStatus.CurrentData.RemoveReactor();
        RibbonServices.SetInitialTogglePanelDisplay(tab);

        // Tab ids are matched by ordinal suffix, so prefixed ids still match. The chain stops at
        // the first suffix that fits, and a tab matching none gets only the shared steps.
        if (tab.Id.EndsWith("ID_ContextCorrSectionEditor", System.StringComparison.Ordinal)) // CSV
        {
          OnCSVTabActivated(tab);
        }
        else if (tab.Id.EndsWith("ID_Civil3DAnalyze", System.StringComparison.Ordinal))
        {
          OnAnalyzeTabActivated(tab);
        }
        else if (tab.Id.EndsWith("ID_Civil3DView", System.StringComparison.Ordinal))
        {
          OnViewTabActivated(tab);
        }
        else if (tab.Id.EndsWith("ID_ContextAlignmentSelectSingle", System.StringComparison.Ordinal))
        {
          OnAlignmentTabActivated(tab);
        }
        else if (tab.Id.EndsWith("ID_ContextAlignmentSingleCurbReturn", System.StringComparison.Ordinal))
        {
          OnCurbReturnAlignmentTabActivated(tab);
        }
        else if (tab.Id.EndsWith("ID_ContextPipeNetworkNoSelection", System.StringComparison.Ordinal)
                 || tab.Id.EndsWith("ID_ContextPipeNetworkSelect", System.StringComparison.Ordinal)
                 || tab.Id.EndsWith("ID_ContextDataRefPipeNetworkSelect", System.StringComparison.Ordinal))
        {
          OnPipeNetworkContextTabActivated(tab);
        }
        else if (tab.Id.EndsWith("ID_ContextLabelsAllSelections", System.StringComparison.Ordinal))
        {
          OnLabelsContextTabActivated(tab);
        }
        else if (tab.Id.EndsWith("ID_ContextSurfaceGrid", System.StringComparison.Ordinal))
        {
          // For grid and TIN surface tabs, the locked status data is reloaded after the tab
          // handler has run.
          OnSurfaceGridContextTabActivated(tab);
          SurfaceLockedStatus.CurrentData.Reload();
        }
        else if (tab.Id.EndsWith("ID_ContextSubassemblyMacroSANotInAssembly", System.StringComparison.Ordinal)
                 || tab.Id.EndsWith("ID_ContextSubassemblyMacroSAInAssembly", System.StringComparison.Ordinal)
                 || tab.Id.EndsWith("ID_ContextSubassemblyPLINESANotInAssembly", System.StringComparison.Ordinal)
                 || tab.Id.EndsWith("ID_ContextSubassemblyPLINESAInAssembly", System.StringComparison.Ordinal)
                 || tab.Id.EndsWith("ID_ContextSubassemblyMultipleSAInOneAssembly", System.StringComparison.Ordinal)
                 || tab.Id.EndsWith("ID_ContextSubassemblySelectMulti", System.StringComparison.Ordinal))
        {
          OnSubassemblyContextTabActivated(tab);
        }
        else if (tab.Id.EndsWith("ID_ContextAssemblySelectSingle", System.StringComparison.Ordinal) || tab.Id.EndsWith("ID_ContextAssemblySelectWithSubassemblies", System.StringComparison.Ordinal))
        {
          OnAssemblyContextTabActivated(tab);
        }
        else if (tab.Id.EndsWith("ID_ContextDrive", System.StringComparison.Ordinal))
        {
          OnDriveTabActivated(tab);
        }
        else if (tab.Id.EndsWith("ID_ContextPointCloudNoSelection", System.StringComparison.Ordinal) || tab.Id.EndsWith("ID_ContextPointCloudSelectSingle", System.StringComparison.Ordinal))
        {
          OnPointCloudTabActivated(tab);
        }
        else if (tab.Id.EndsWith("ID_ContextSurfaceTin", System.StringComparison.Ordinal))
        {
          OnSurfaceTinContextTabActivated(tab);
          SurfaceLockedStatus.CurrentData.Reload();
        }
        else if (tab.Id.EndsWith("ID_ContextSurfaceDataReference", System.StringComparison.Ordinal))
        {
          OnSurfaceReferenceTabActivated(tab);
        }
        else if (tab.Id.EndsWith("ID_ContextCorridorNoSelection", System.StringComparison.Ordinal) || tab.Id.EndsWith("ID_ContextCorridorSelectSingle", System.StringComparison.Ordinal))
        {
          OnCorridorContextTabActivated(tab);
        }
        else if (tab.Id.EndsWith("ID_ContextSampleLineNoSelection", System.StringComparison.Ordinal) ||
          tab.Id.EndsWith("ID_ContextSampleLineSelectSingle", System.StringComparison.Ordinal) ||
          tab.Id.EndsWith("ID_ContextSampleLineInSameSLGSelectMulti", System.StringComparison.Ordinal))
        {
          // Sample line tabs run two handlers in this order, so the second runs after
          // OnSampleLineContextTabActivated has removed the referenced sample line row panel.
          OnSampleLineContextTabActivated(tab);
          OnRefSampleLinesContextTabActivated(tab);
        }
        else if (tab.Id.EndsWith("ID_ContextProfileProjectionSelectSingle", System.StringComparison.Ordinal))
        {
          RibbonServices.OnProfileProjectionContextTabActivated(tab);
        }
        else if (tab.Id.EndsWith("RBN_01740544", System.StringComparison.Ordinal))
        {
          OnAcadPointCloudContextTabActivated(tab);
        }
        else if (tab.Id.EndsWith("ID_Civil3DManage", System.StringComparison.Ordinal))
        {
          OnManageTabActivated(tab);
        }
        else if (tab.Id.EndsWith("ID_Civil3DInsert", System.StringComparison.Ordinal))
        {
          OnInsertTabActivated(tab);
        }
        else if (tab.Id.EndsWith("ID_Civil3DOutput", System.StringComparison.Ordinal))
        {
          OnOutPutTabActivated(tab);
        }
        else if (tab.Id.EndsWith("ID_ContextFeatureLineNoSelection", StringComparison.Ordinal) ||
                 tab.Id.EndsWith("ID_ContextFeatureLineSelectSingle", StringComparison.Ordinal) ||
                 tab.Id.EndsWith("ID_ContextFeatureLineSelectMulti", StringComparison.Ordinal) ||
                 tab.Id.EndsWith("ID_Civil3DModify", StringComparison.Ordinal))
        {
          // ID_Civil3DModify is grouped with the feature line tabs, so the two feature line
          // buttons are also added to that tab whenever it holds the same panel and row panel.
          OnContextFeatureLineTabActivated(tab);
        }
        else if (tab.Id.EndsWith("ID_ContextProfileViewSelectSingle", System.StringComparison.Ordinal))
        {
          RibbonServices.OnContextProfileViewSelectSingleTabActivated(tab);
        }
        else if (tab.Id.EndsWith("ID_ContextPondNoSelection", StringComparison.Ordinal) ||
                 tab.Id.EndsWith("ID_ContextPond1SingleSelection", StringComparison.Ordinal) ||
                 tab.Id.EndsWith("ID_ContextPond1SingleSelectionDataReference", StringComparison.Ordinal) ||
                 tab.Id.EndsWith("ID_ContextPond2SingleSelection", StringComparison.Ordinal) ||
                 tab.Id.EndsWith("ID_ContextPond2SingleSelectionDataReference", StringComparison.Ordinal) ||
                 tab.Id.EndsWith("ID_ContextPondMultiSelection", StringComparison.Ordinal))
        {
          RibbonServices.OnContextPondSelectSingleTabActivated(tab);
        }
        else if (tab.Id.EndsWith(Constants.ID_TabHome, StringComparison.Ordinal))
        {
          // The Home tab is handed to the grading optimization plugin.
          Plugins.GradingOptimizationRibbonService.OnHomeTabActive(tab);
        }

        // The profile projection tab title is refreshed whenever that tab exists in the ribbon,
        // whichever tab was activated.
        var projectionTab = Autodesk.AutoCAD.Ribbon.RibbonServices.RibbonPaletteSet.RibbonControl.Tabs.FirstOrDefault(i => i.Id.EndsWith("ID_ContextProfileProjectionSelectSingle", System.StringComparison.Ordinal));
        if (projectionTab != null)
        {
          RibbonServices.RefreshProfileProjectionTabTitle(projectionTab);
        }

        // Both shared edit panels are reconciled after the handler, on every tab; tabs without
        // them return early inside OnSharedEditPanelActivated.
        OnSharedEditGeometryPanelActivated(tab);
        OnSharedEditElevationsPanelActivated(tab);

        // Runs last, and it works on the control's ActiveTab rather than on the tab argument.
        UpdateRibbonItemsForC4C3D();
      }

      if (tab != null)
      {
        // Records a CIV3D.Ribbon waypoint carrying the tab name and id for every non-null
        // activated tab.
        var waypoint = new Autodesk.Civil.Internal.AdpWaypoint("CIV3D.Ribbon");
        waypoint.addAttribute("TabName", tab.Name, false);
        waypoint.addAttribute("TabId", tab.Id, false);
        waypoint.reached();
      }
    }
    /// <summary>
    /// Adds one small icon-only button to a row panel inside a tab panel. It returns without change
    /// when the panel or the RibbonRowPanel is missing, or when a button with buttonId already
    /// exists. The command name serves three roles: with _Aecc prefixed it is the command
    /// parameter, and it is also the tooltip command and the help topic. icon and largeIcon are
    /// keys placed between Images[ and ] and resolved against ObservableThemedResourceImageSource.
    /// </summary>
    private static void CheckAndCreateButton(
        RibbonTab tab,
        string panelId,
        string subPanelId,
        string buttonId,
        string command,
        string toolTipTitle,
        string toolTipContent,
        string toolTipExpand,
        string icon,
        string largeIcon,
        int? index = null)
    {
      var panel = tab.FindPanel(panelId);
      if (panel == null) return;

      var subPanel = panel.Source.Items.FirstOrDefault(i => i.Id == subPanelId) as RibbonRowPanel;
      if (subPanel == null) return;

      var existing = subPanel.Items.FirstOrDefault(i => i.Id == buttonId);
      if (existing != null) return; // Already created

      var button = new RibbonButton
      {
        Id = buttonId,
        Size = RibbonItemSize.Standard,
        Orientation = System.Windows.Controls.Orientation.Horizontal,
        CommandHandler = new AeccRibbonCommandHandler(),
        CommandParameter = "_Aecc" + command,
        ShowText = false,
        ToolTip = new RibbonToolTip
        {
          Title = toolTipTitle,
          Content = toolTipContent,
          ExpandedContent = toolTipExpand,
          Command = command,
          IsHelpEnabled = true,
          HelpTopic = command
        },
        ImageBinding = new System.Windows.Data.Binding()
        {
          Source = ObservableThemedResourceImageSource.Instance,
          Path = new System.Windows.PropertyPath("Images[" + icon + "]")
        },
        LargeImageBinding = new System.Windows.Data.Binding()
        {
          Source = ObservableThemedResourceImageSource.Instance,
          Path = new System.Windows.PropertyPath("Images[" + largeIcon + "]")
        }
      };

      // A null index, or one greater than Count, appends. An index equal to Count inserts at the
      // end, where the row break loop finds nothing to move.
      if (index == null || index > subPanel.Items.Count())
      {
        // Append at the end
        subPanel.Items.Add(button);
      }
      else
      {
        // After the insert, each RibbonRowBreak after the new button is swapped one place earlier,
        // so every row keeps its item count. Example: [A, B, break, C] with X at index 1 becomes
        // [A, X, B, break, C]. At i = 3 the break swaps with B, giving [A, X, break, B, C], so B
        // moves to the next row.
        subPanel.Items.Insert(index.Value, button);

        // Move row break down
        for (int i = index.Value + 1; i < subPanel.Items.Count(); i++)
        {
          if (subPanel.Items[i] is RibbonRowBreak)
          {
            var old = subPanel.Items[i];
            subPanel.Items[i] = subPanel.Items[i - 1];
            subPanel.Items[i - 1] = old;
          }
        }
      }
    }

    private static void OnContextFeatureLineTabActivated(RibbonTab tab)
    {
      // Adds the two feature line elevation buttons to row panel RBNU_00252602 of the shared edit
      // elevations panel; CheckAndCreateButton skips any button already present, so repeat
      // activations add nothing.
      CheckAndCreateButton(
          tab,
          "ID_PanelContextSharedEditElevations",
          "RBNU_00252602",
          "RBN_SetFeatureElevationCorridor",
          "SetFeatureElevCorridor",
          Autodesk.Civil.UIWindows.Resources.Resources.SET_FEATURE_ELEVATION_CORRIDOR_TITLE,
          Autodesk.Civil.UIWindows.Resources.Resources.SET_FEATURE_ELEVATION_CORRIDOR_TOOLTIP_CONTENT,
          Autodesk.Civil.UIWindows.Resources.Resources.SET_FEATURE_ELEVATION_CORRIDOR_TOOLTIP_EXPAND,
          "SET_FEATURE_ELEV_CORRIDOR_SMALL",
          "SET_FEATURE_ELEV_CORRIDOR_LARGE");

      // This button goes at index 4 of the row panel, or at its end when the row panel holds 4
      // items or fewer. Row breaks after it are shifted as CheckAndCreateButton does.
      CheckAndCreateButton(
          tab,
          "ID_PanelContextSharedEditElevations",
          "RBNU_00252602",
          "RBN_SetFeatureGradeMulti",
          "SetMultiFeatureGrade",
          Autodesk.Civil.UIWindows.Resources.Resources.SET_FEATURE_GRADE_MULTI_TITLE,
          Autodesk.Civil.UIWindows.Resources.Resources.SET_FEATURE_GRADE_MULTI_CONTENT,
          Autodesk.Civil.UIWindows.Resources.Resources.SET_FEATURE_GRADE_MULTI_EXPAND,
          "SET_FEATURE_GRADE_MULTI_SMALL",
          "SET_FEATURE_GRADE_MULTI_LARGE",
          4);
    }


    /// <summary>
    /// Sets up the sample line launch pad and modify panels; both must exist, or nothing changes.
    /// </summary>
    private static void OnSampleLineContextTabActivated(RibbonTab tab)
    {
      RibbonPanel panelContextSampleLinesLaunchPad = tab.FindPanel("ID_PanelContextSampleLineLaunchPad");
      if (panelContextSampleLinesLaunchPad == null)
      {
        return;
      }

      RibbonPanel panelRefSampleLinesModify = tab.FindPanel("ID_PanelContextSampleLineModify");
      if (panelRefSampleLinesModify == null)
      {
        return;
      }

      // The referenced sample line row panel is removed from the modify panel on every activation,
      // whichever branch follows.
      var refSampleLineGroupButtons = panelRefSampleLinesModify.Source.Items.FirstOrDefault(i => i.Id == "ID_ContextRefSampleLines_RowPanel") as RibbonRowPanel;
      if (refSampleLineGroupButtons != null)
      {
        panelRefSampleLinesModify.Source.Items.Remove(refSampleLineGroupButtons);
      }

      var createDataShortcutButton = panelContextSampleLinesLaunchPad.Source.Items.FirstOrDefault(i => i.Id == "^C^C_AeccCreateDataShortcuts");
      // With a referenced sample line group selected, the create data shortcuts button is removed
      // from the launch pad. Otherwise it is enabled if present, or built and inserted.
      bool isRefSampleLineGroupSelected = RibbonServices.IsReferencedSampleLineGroupSelected();
      if (isRefSampleLineGroupSelected)
      {
        if (createDataShortcutButton != null)
        {
          panelContextSampleLinesLaunchPad.Source.Items.Remove(createDataShortcutButton);
        }
        return;
      }
      else
      {
        bool createDataShortcutButtonEnableState = true;
        if (createDataShortcutButton != null)
        {
          // createDataShortcutButtonEnableState is always true here, so an existing button is just
          // enabled and no second one is built.
          createDataShortcutButton.IsEnabled = createDataShortcutButtonEnableState;
          return;
        }

        var commandCreateDataShortcutButton = new RibbonButton
        {
          Id = "^C^C_AeccCreateDataShortcuts",
          Size = RibbonItemSize.Large,
          Orientation = System.Windows.Controls.Orientation.Vertical,
          Text = Autodesk.Civil.UIWindows.Resources.Resources.CREATE_DATA_SHORTCUT,
          CommandHandler = new AeccRibbonCommandHandler(),
          CommandParameter = "_AECCCREATEDATASHORTCUTS",
          ShowText = true,
          ToolTip = new RibbonToolTip
          {
            Title = Autodesk.Civil.UIWindows.Resources.Resources.CREATE_DATA_SHORTCUT_TITLE,
            Content = Autodesk.Civil.UIWindows.Resources.Resources.CREATE_DATA_SHORTCUT_CONTENT,
            ExpandedContent = Autodesk.Civil.UIWindows.Resources.Resources.CREATE_DATA_SHORTCUT_EXPANDED_CONTENT,
            Command = "CREATEDATASHORTCUTS",
            IsHelpEnabled = true,
            HelpTopic = "CreateDataShortcuts"
          },
          ImageBinding = new System.Windows.Data.Binding()
          {
            Source = ThemeManager.ImageSources,
            Path = new System.Windows.PropertyPath("Images[res:///c3d.dll/$10/$DATA_SHORTCUT_16]")
          },
          LargeImageBinding = new System.Windows.Data.Binding()
          {
            Source = ThemeManager.ImageSources,
            Path = new System.Windows.PropertyPath("Images[res:///c3d.dll/$10/$DATA_SHORTCUT_32]")
          },
          IsEnabled = createDataShortcutButtonEnableState
        };

        // Index 1 places the new button right after the first item of the launch pad. It carries
        // the same Id searched for above, so later activations find it.
        panelContextSampleLinesLaunchPad.Source.Items.Insert(1, commandCreateDataShortcutButton);
      }
    }
    #endregion
  }
}
