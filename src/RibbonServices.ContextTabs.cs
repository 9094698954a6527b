/*
 * Adjusts ribbon contextual tabs when they are activated, showing, hiding, enabling or adding
 * panels and buttons to suit the current selection or drive state. Most handlers read the current
 * selection through getCurrentSelectionSet and open the first object inside a ribbon transaction
 * from ContextRuleHelpers, after checking that a transaction manager exists. The drive tab
 * attaches DriveVisualStyle_Filter to the visual style gallery's CollectionViewSource, and the
 * view tab detaches the same static handler when no drive is active. Because both use the same
 * static method, the remove-then-add pairs match, so the filter is never stacked.
 */
using System;
using System.Linq;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Windows;
using Autodesk.AutoCAD.Windows.Data;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.Windows;
using Autodesk.Civil.Windows;
using Autodesk.Civil.DatabaseServices;
using Autodesk.Civil.ApplicationServices;
using System.Windows;
using System.Windows.Controls;
using Autodesk.Civil.UIWindows.Resources;
using Autodesk.Civil.AeccUiMgd;
using System.Windows.Data;

namespace Autodesk.Civil.UIWindows
{
    public partial class RibbonServices
    {
        #region Reference contextual tabs
        /// <summary>
        /// Adds a row panel with synchronize, open-source-drawing and promote buttons to the sample
        /// line modify panel, but only while a referenced sample line group is selected. It returns
        /// early if the panel is missing or the selection does not qualify.
        /// </summary>
        static void OnRefSampleLinesContextTabActivated(RibbonTab tab)
        {
            var panel = tab.FindPanel("ID_PanelContextSampleLineModify");
            if (panel == null)
                return;

            // only show this row panel when it's a referenced sample line
            if (!IsReferencedSampleLineGroupSelected())
                return;

            // The row panel is looked up by its Id so that repeated activations find the one added
            // earlier and return, instead of inserting duplicate buttons.
            RibbonRowPanel rowPanel = panel.Source.Items.FirstOrDefault(i => i.Id == "ID_ContextRefSampleLines_RowPanel") as RibbonRowPanel;
            if (rowPanel != null)
                return;

            // Top justification keeps the three large buttons aligned to the top of the row panel.
            rowPanel = new RibbonRowPanel();
            rowPanel.Id = "ID_ContextRefSampleLines_RowPanel";
            rowPanel.IsTopJustified = true;

            // The Id holds a macro-style string, while the CommandParameter set below carries the
            // command name passed to AeccRibbonCommandHandler when the button is clicked.
            RibbonButton synchronizeRefsButton = new RibbonButton()
            {
                Id = "^C^C_AeccSynchronizeReferences",
                Size = RibbonItemSize.Large,
                Orientation = System.Windows.Controls.Orientation.Vertical,
                Text = Resources.Resources.REF_SYNCHRONIZE
            };
            synchronizeRefsButton.CommandHandler = new AeccRibbonCommandHandler();
            synchronizeRefsButton.CommandParameter = "AECCSynchronizeReferences";
            synchronizeRefsButton.ShowText = true;
            synchronizeRefsButton.ToolTip = new RibbonToolTip()
            {
                Title = Resources.Resources.SYNCHRONIZE_REFERENCES,
                Content = Resources.Resources.REF_SYNCHRONIZE_CONTENT,
                ExpandedContent = Resources.Resources.REF_SYNCHRONIZE_EXPANDED_CONTENT,
                Command = "SYNCHRONIZEREFERENCES",
                IsHelpEnabled = true,
                HelpTopic = "SynchronizeReferences"
            };
            // The small (16) and large (32) icons are bound by indexer path on
            // ThemeManager.ImageSources rather than assigned as fixed images, so they are resolved
            // through that source when the binding is evaluated.
            synchronizeRefsButton.ImageBinding = new System.Windows.Data.Binding()
            {
                Source = Autodesk.Windows.Themes.ThemeManager.ImageSources,
                Path = new PropertyPath("Images[res:///c3d.dll/$10/$REFERENCE_SYNCHRONIZE_16]")
            };
            synchronizeRefsButton.LargeImageBinding = new System.Windows.Data.Binding()
            {
                Source = Autodesk.Windows.Themes.ThemeManager.ImageSources,
                Path = new PropertyPath("Images[res:///c3d.dll/$10/$REFERENCE_SYNCHRONIZE_32]")
            };
            rowPanel.Items.Add(synchronizeRefsButton);
            // Each RibbonRowBreak ends the current row, so the next button starts a row of its
            // own.
            rowPanel.Items.Add(new RibbonRowBreak());

            RibbonButton openSourceDrawingButton = new RibbonButton()
            {
                Id = "^C^C_AeccOpenSourceDrawing",
                Size = RibbonItemSize.Large,
                Orientation = System.Windows.Controls.Orientation.Vertical,
                Text = Resources.Resources.OPEN_SOURCE_DRAWING
            };
            openSourceDrawingButton.CommandHandler = new AeccRibbonCommandHandler();
            openSourceDrawingButton.CommandParameter = "AECCOpenSourceDrawing";
            openSourceDrawingButton.ShowText = true;
            openSourceDrawingButton.ToolTip = new RibbonToolTip()
            {
                Title = Resources.Resources.OPEN_SOURCE_DRAWING,
                Content = Resources.Resources.OPEN_SOURCE_DRAWING_CONTENT,
                ExpandedContent = Resources.Resources.OPEN_SOURCE_DRAWING_EXPANDED_CONTENT,
                Command = "OPENSOURCEDRAWING",
                IsHelpEnabled = true,
                HelpTopic = "OpenSourceDrawing"
            };
            openSourceDrawingButton.ImageBinding = new System.Windows.Data.Binding()
            {
                Source = Autodesk.Windows.Themes.ThemeManager.ImageSources,
                Path = new PropertyPath("Images[res:///c3d.dll/$10/$REFERENCE_OPEN_SOURCE_DRAWING_16]")
            };
            openSourceDrawingButton.LargeImageBinding = new System.Windows.Data.Binding()
            {
                Source = Autodesk.Windows.Themes.ThemeManager.ImageSources,
                Path = new PropertyPath("Images[res:///c3d.dll/$10/$REFERENCE_OPEN_SOURCE_DRAWING_32]")
            };
            rowPanel.Items.Add(openSourceDrawingButton);
            rowPanel.Items.Add(new RibbonRowBreak());

            RibbonButton promoteButton = new RibbonButton()
            {
                Id = "^C^C_AeccPromoteReference",
                Size = RibbonItemSize.Large,
                Orientation = System.Windows.Controls.Orientation.Vertical,
                Text = Resources.Resources.PROMOTE_DATA_REFERENCE
            };
            promoteButton.CommandHandler = new AeccRibbonCommandHandler();
            promoteButton.CommandParameter = "AECCPromoteReference";
            promoteButton.ShowText = true;
            // Unlike the other two buttons, this tooltip sets no ExpandedContent.
            promoteButton.ToolTip = new RibbonToolTip()
            {
                Title = Resources.Resources.PROMOTE_DATA_REFERENCE,
                Content = Resources.Resources.PROMOTE_DATA_REFERENCE_CONTENT,
                Command = "PROMOTEREFERENCE",
                IsHelpEnabled = true,
                HelpTopic = "PromoteReference"
            };
            promoteButton.ImageBinding = new System.Windows.Data.Binding()
            {
                Source = Autodesk.Windows.Themes.ThemeManager.ImageSources,
                Path = new PropertyPath("Images[res:///c3d.dll/$10/$ALL_DATA_REFERENCES_PROMOTE_16]")
            };
            promoteButton.LargeImageBinding = new System.Windows.Data.Binding()
            {
                Source = Autodesk.Windows.Themes.ThemeManager.ImageSources,
                Path = new PropertyPath("Images[res:///c3d.dll/$10/$ALL_DATA_REFERENCES_PROMOTE_32]")
            };
            rowPanel.Items.Add(promoteButton);

            // Inserting at index 4 expects the panel source to already hold at least four items;
            // with fewer, the insert would be out of range.
            panel.Source.Items.Insert(4, rowPanel);
        }

        /// <summary>
        /// Only the first selected object decides the result. For example, if the selection starts
        /// with a sample line whose group is a reference object, it returns true even if other
        /// selected objects are not sample lines. If the first object is anything else, it returns
        /// false. An empty selection or no transaction manager also gives false.
        /// </summary>
        private static bool IsReferencedSampleLineGroupSelected()
        {
            ObjectIdCollection ids = getCurrentSelectionSet();
            if (ids.Count >= 1 && ContextRuleHelpers.HasTransactionManager())
            {
                using (ContextRuleHelpers.RibbonTransaction tr = ContextRuleHelpers.StartRibbonTransaction())
                {
                    // The third argument lets erased objects be opened. The as-cast gives null for
                    // anything that is not a SampleLine, and that falls through to false.
                    SampleLine sampleLine = tr.GetObject(ids[0], OpenMode.ForRead, true) as SampleLine;
                    if (sampleLine != null)
                    {
                        // The group is found through the sample line's GroupId, and the group's
                        // IsReferenceObject flag, not the sample line's, drives the decision.
                        SampleLineGroup group = tr.GetObject(sampleLine.GroupId, OpenMode.ForRead, true) as SampleLineGroup;
                        if (group != null && group.IsReferenceObject)
                            return true;
                    }
                }
            }

            return false;
        }
        #endregion

        #region Point cloud contextual tabs

        /// <summary>
        /// The point cloud panel is hidden on every activation, whatever is selected.
        /// </summary>
        static void OnPointCloudTabActivated(RibbonTab tab)
        {
            var panel = tab.FindPanel("RBN_08111895");
            if (null != panel)
            {
                panel.IsVisible = false;
            }
        }

        #endregion

        #region Alignment contextual tabs

        /// <summary>
        /// Shows the roundabout modify panel only when the single selected alignment has a
        /// roundabout. With zero or several selected objects, or a non-alignment, the panel keeps
        /// whatever visibility it had before.
        /// </summary>
        static void OnAlignmentTabActivated(RibbonTab tab)
        {
            var panel = tab.FindPanel("ID_PanelContextAlignmentModifyRoundabout");
            if (panel != null)
            {
                ObjectIdCollection ids = getCurrentSelectionSet();
                if (ids.Count == 1 && ContextRuleHelpers.HasTransactionManager())
                {
                    using (ContextRuleHelpers.RibbonTransaction tr = ContextRuleHelpers.StartRibbonTransaction())
                    {
                        // Unlike the sample line check, this opens without allowing erased
                        // objects.
                        Alignment alignment = tr.GetObject(ids[0], OpenMode.ForRead) as Alignment;
                        if (alignment != null)
                        {
                            panel.IsVisible = alignment.HasRoundabout;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Hides the curb return parameter button for connected alignments and shows it for other
        /// alignments. It acts only when exactly one object is selected and it is an Alignment;
        /// otherwise the item is left unchanged.
        /// </summary>
        static void OnCurbReturnAlignmentTabActivated(RibbonTab tab)
        {
            var panel = tab.FindPanel("ID_PanelContextAlignmentModify3");
            if (panel != null)
            {
                var item = panel.FindItem("AECC_EditCurbReturnAlignParameters");
                if (item != null)
                {
                    ObjectIdCollection ids = getCurrentSelectionSet();
                    if (ids.Count == 1 && ContextRuleHelpers.HasTransactionManager())
                    {
                        using (ContextRuleHelpers.RibbonTransaction tr = ContextRuleHelpers.StartRibbonTransaction())
                        {
                            Alignment alignment = tr.GetObject(ids[0], OpenMode.ForRead) as Alignment;
                            if (alignment != null)
                            {
                                item.IsVisible = !alignment.IsConnectedAlignment;
                            }
                        }                      
                    }
                    
                }
            }            
            return;           
        }


        /// <summary>
        /// Two data reference pond tabs are told apart by the ending of their Id, compared
        /// ordinally. The first passes false for the geometry edit and analyze panels, and the
        /// second for a single redefine button in the modify panel and for the analyze panel. Any
        /// other tab Id changes nothing.
        /// </summary>
        static void OnContextPondSelectSingleTabActivated(RibbonTab tab)
        {
            if (tab == null) return;
            RibbonControl ribbonControl = ComponentManager.Ribbon;
            if (tab.Id.EndsWith("ID_ContextPond1SingleSelectionDataReference", StringComparison.Ordinal))
            {
                SetTogglePanelEnable(tab, "ID_DD_RIBBON_PANEL_POND_EDIT_GEOMETRY", false);
                SetTogglePanelEnable(tab, "ID_DD_RIBBON_PANEL_ANALYZE", false);
            }
            else if (tab.Id.EndsWith("ID_ContextPond2SingleSelectionDataReference", StringComparison.Ordinal))
            {
                SetTogglePanelButtonEnable(tab, "ID_DD_RIBBON_PANEL_POND_MODIFY_2", "ID_DD_REDEFINE_FROM_SURFACE_BTN", false);
                SetTogglePanelEnable(tab, "ID_DD_RIBBON_PANEL_ANALYZE", false);
            }
        }

        #endregion

        #region 3D drive contextual tabs
        /// <summary>
        /// Binds the visual style gallery's enabled state to DriveData.CurrentData.Driving through
        /// DriveControlEnabledConverter, and attaches the 2D style filter to the gallery's item
        /// source.
        /// </summary>
        static void OnDriveTabActivated(RibbonTab tab)
        {
            if (tab != null)
            {
                var panel = tab.FindPanel("ID_PanelContextDriveNavigate");
                if (panel != null)
                {
                    RibbonGallery visualStyleGallery = panel.FindItem("AcVisualStyleGalleryControl") as RibbonGallery;
                    if (visualStyleGallery != null)
                    {
                        Binding enableBinding = visualStyleGallery.IsEnabledBinding as Binding;
                        // The binding is rebuilt only when it is missing or points at a different
                        // drive data object, so repeated activations with the same data keep the
                        // existing binding.
                        if (enableBinding == null || enableBinding.Source != DriveData.CurrentData)
                        {
                            enableBinding = new Binding();
                            enableBinding.Source = DriveData.CurrentData;
                            enableBinding.Path = new PropertyPath("Driving");
                            enableBinding.Converter = new DriveControlEnabledConverter();
                            enableBinding.Mode = BindingMode.OneWay;
                            visualStyleGallery.IsEnabledBinding = enableBinding;
                        }

                        // workaround that we add a filter to filter out 2D visual styles since it doesn't work without driving view
                        Binding itemsSourceBinding = visualStyleGallery.ItemsSourceBinding as Binding;
                        if (itemsSourceBinding != null)
                        {
                            CollectionViewSource vs = itemsSourceBinding.Source as CollectionViewSource;
                            if (vs != null)
                            {
                                // Each activation replaces the handler on Filter, so it is added once.
                                // OnViewTabActivated removes it only when no drive is active.
                                vs.Filter -= new FilterEventHandler(DriveVisualStyle_Filter);
                                vs.Filter += new FilterEventHandler(DriveVisualStyle_Filter);
                            }
                        }

                    }
                }
            }

            // Reload runs even when the tab, panel or gallery was not found.
            AeccUiMgd.DriveData.CurrentData.Reload();
        }

        /// <summary>
        /// Items are accepted by default. Only IDataItem entries whose object is a 2D visual style
        /// are rejected, so entries of any other type stay in the gallery.
        /// </summary>
        private static void DriveVisualStyle_Filter(object sender, FilterEventArgs e)
        {
            e.Accepted = true;

            IDataItem item = e.Item as IDataItem;
            if (item != null)
            {
                // The style is identified by the native pointer of its object id through OldIdPtr.
                if (AeccUiMgd.DriveDataUtils.IsVisualStyle2D(item.ObjectId.OldIdPtr))
                {
                    e.Accepted = false;
                }
            }                        
        }
        #endregion 

        #region Contextual tabs on others
        /// <summary>
        /// On the view tab, adds the Civil status bar checkbox, detaches the drive filter when no
        /// drive is active in the current document, and hides the visual style gallery while
        /// driving.
        /// </summary>
        static void OnViewTabActivated(RibbonTab tab)
        {
            //Status bar items for drawing Status Bar.
            AppendDrawingStatusBarItem(tab);

            // The second argument searches nested items too, so the gallery is found wherever it
            // sits inside the tab's panels.
            RibbonGallery visualStyleGallery = tab.FindItem("AcVisualStyleGalleryControl", true) as RibbonGallery;
            if (visualStyleGallery != null)
            {
                CivilDocument doc = Autodesk.Civil.ApplicationServices.CivilApplication.ActiveDocument;
                if (doc != null)
                {
                    if (!doc.IsDriveActive)
                    {
                        Binding itemsSourceBinding = visualStyleGallery.ItemsSourceBinding as Binding;
                        if (itemsSourceBinding != null)
                        {
                            CollectionViewSource vs = itemsSourceBinding.Source as CollectionViewSource;
                            if (vs != null)
                            {
                                // Removing a handler that is not attached leaves the event
                                // unchanged, so this is harmless when the drive tab never ran.
                                vs.Filter -= new FilterEventHandler(DriveVisualStyle_Filter);
                            }
                        }
                    }
                }

                // Visibility follows the shared drive data even when there is no active Civil
                // document.
                visualStyleGallery.IsVisible = !AeccUiMgd.DriveData.CurrentData.Driving;
            }
        }


        /// <summary>
        /// Calls ShowReferenceTemplateSetDefaultsAccordCurrentDocument only when the style
        /// management panel contains the reference template defaults item; otherwise it does
        /// nothing.
        /// </summary>
        static void OnManageTabActivated(RibbonTab tab)
        {
            RibbonPanel panel = tab.FindPanel("ID_PanelStyleManagement");
            if (panel == null)
            {
                return;
            }

            RibbonItem item = panel.FindItem("RBN_ReferenceTemplateSetDefaults");
            if (item != null)
            {
                ShowReferenceTemplateSetDefaultsAccordCurrentDocument();
            }
        }

        /// <summary>
        /// Returns on a null tab and otherwise makes no change.
        /// </summary>
        static void OnInsertTabActivated(RibbonTab tab)
        {
            if (tab == null)
            {
                return;
            }
        }

        /// <summary>
        /// Like the insert tab handler, it makes no change beyond the null check.
        /// </summary>
        static void OnOutPutTabActivated(RibbonTab tab)
        {
            if (tab == null)
            {
                return;
            }
        }

        #endregion

        #region Helpers
        /// <summary>
        /// Searches the whole tab, including nested items, and silently ignores an Id that is not
        /// found.
        /// </summary>
        private static void SetItemIsVisible(RibbonTab tab, string itemId, bool isVisible)
        {
            RibbonItem item = tab.FindItem(itemId, true);
            if (item != null)
            {
                item.IsVisible = isVisible;
            }
        }

        /// <summary>
        /// Panel overload with the same nested search, and the same silent skip when the item is
        /// missing.
        /// </summary>
        private static void SetItemIsVisible(RibbonPanel panel, string itemId, bool isVisible)
        {
            RibbonItem item = panel.FindItem(itemId, true);
            if (item != null)
            {
                item.IsVisible = isVisible;
            }
        }

        /// <summary>
        /// Append Civil 3D Status bar items to drawing status bar checklist.
        /// </summary>
        private static void AppendDrawingStatusBarItem(RibbonTab tab)
        {
            // The exact count of four is the guard. The first activation finds 4 items and adds
            // one, giving 5, so later activations see 5 and skip adding it again. A checklist with
            // any other count gets nothing.
            RibbonChecklistButton checkList = tab.FindItem("AcUserInterfaceCheckList") as RibbonChecklistButton;
            if (checkList != null && checkList.Items.Count == 4)
            {
                // The XAML resource dictionary is loaded from the AeccUiWindows assembly by
                // relative component URI each time the guard passes.
                ResourceDictionary dict1 = System.Windows.Application.LoadComponent(new Uri("/AeccUiWindows;component/Ribbon/AeccControls.xaml", UriKind.Relative)) as ResourceDictionary;
                if (dict1 != null)
                {
                    // A missing key or an entry of another type yields null, and then nothing is
                    // added.
                    RibbonCommandItem statusBarItem = dict1["AeccDrawingStatusBarCheckbox"] as RibbonCommandItem;
                    if (statusBarItem != null)
                    {
                        checkList.Items.Add(statusBarItem);
                    }
                }
            }
        }
        #endregion

    }
}
