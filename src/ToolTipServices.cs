/*
 * Swaps the tooltip of six data-shortcut and reference ribbon items for a no-entitlement message
 * when the relevant file lives on a Desktop Connector drive and the C4C3D authorization check
 * fails, and restores the original otherwise. The original content is captured per item id into a
 * static cache the first time it is shown, and later calls read it back for restoring.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

using Autodesk.Civil.AeccUiMgd;
using Autodesk.Civil.DataShortcuts;
using Autodesk.AutoCAD.ApplicationServices;
using AeccDesktopConnector;
using Autodesk.Windows;
using Autodesk.AutoCAD.Internal.Windows;
using Autodesk.Civil.UIWindows.Resources;

namespace Autodesk.Civil.UIWindows
{
    public class ToolTipServices
    {
        /// <summary>
        /// Defaults to true when no tooltip setting instance exists.
        /// </summary>
        public static bool ShowExtended()
        {
            bool retItem = true;
            if (CommandToolTipSetting.Instance != null)
            {
                retItem = CommandToolTipSetting.Instance.ShowExtendedContent;
            }

            return retItem;
        }

        private class CachedToolTipData
        {
            public CachedToolTipData(object content, object expandedContent, bool isHelpEnabled)
            {
                this.Content = content;
                this.ExpandedContent = expandedContent;
                this.IsHelpEnabled = isHelpEnabled;
            }

            public object Content { get; set; }
            public object ExpandedContent { get; set; }
            public bool IsHelpEnabled { get; set; }
        }

        /// <summary>
        /// Keyed by ribbon item id; entries are written once and never removed, so they last as
        /// long as the type is loaded.
        /// </summary>
        private static Dictionary<string, CachedToolTipData> s_originalTooltipCache = new Dictionary<string, CachedToolTipData>();

        public static void UpdateRibbonToolTip(RibbonToolTip toolTip, RibbonItemToolTipEventArgs toolTipEvent)
        {
            // True when the current document's file is on a Desktop Connector drive and the user
            // is not authorized.
            Func<bool> processExpression = () => 
                                                DesktopConnectorDrive.IsFileInDrives(Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.CurrentDocument.Name)
                                                && !WebServiceUtils.IsC4C3DAuthorized();

            // Same test, but applied to the data-shortcut working folder instead of the open
            // drawing.
            Func<bool> processShortcutsExpression = () =>
                                                    DesktopConnectorDrive.IsFileInDrives(DataShortcuts.DataShortcuts.GetWorkingFolder())
                                                    && !WebServiceUtils.IsC4C3DAuthorized();


            // Keys are compared with ordinal ==, so an item id must match its key exactly,
            // including case.
            Dictionary<string, Func<bool>> itemIdExpressions = new Dictionary<string, Func<bool>>
            {
                { "AECC_CreateDataShortcuts", processShortcutsExpression },
                { "AECC_NewShortcutsFolder", processShortcutsExpression },
                { "Aecc_ManageDataShortcuts", processShortcutsExpression },
                { "AECC_SynchronizeReferences", processExpression },
                { "AECC_PromoteShortCuts", processExpression },
                { "AECC_PromoteDataReference", processExpression }
            };

            //Run through all the Items and find which one matches the current tool tip
            if (!itemIdExpressions.Keys.ToList().Exists(f => f == toolTipEvent.Item.Id))
                return;

            // We need to cache the original tooltip overrides to restore it afterward.
            if (toolTipEvent.IsFirstTime && GetOriginalTooltipCache(toolTipEvent.Item.Id) == null)
            {
                // Only stored when IsFirstTime is set and nothing is cached yet, so the cache
                // keeps the untouched tooltip rather than the replacement text written below.
                SetOriginalTooltipCache(toolTipEvent.Item.Id, new CachedToolTipData(toolTip.Content, toolTip.ExpandedContent,
                    toolTip.IsHelpEnabled));
            }

            // Without an active current document the tooltip is left as it is.
            if (Application.DocumentManager != null 
                && Application.DocumentManager.CurrentDocument != null
                && Application.DocumentManager.CurrentDocument.IsActive)
            {
                //Check if the tooltip meets criteria
                if (itemIdExpressions[toolTipEvent.Item.Id].Invoke())
                {
                    toolTip.Content = Resources.Resources.TOOLTIP_C4C3D_NOENTITLEMENT_CONTENT;
                    toolTip.ExpandedContent = Resources.Resources.TOOLTIP_C4C3D_NOENTITLEMENT_EXPANDEDCONTENT;
                    // Help is turned off while the no-entitlement text is shown.
                    toolTip.IsHelpEnabled = false;
                }
                else
                {
                    //Restore the original
                    CachedToolTipData data = GetOriginalTooltipCache(toolTipEvent.Item.Id);
                    // Null when nothing was cached for this id, and then no restore happens.
                    if (data != null)
                    {
                        toolTip.Content = data.Content;
                        toolTip.ExpandedContent = data.ExpandedContent;
                        toolTip.IsHelpEnabled = data.IsHelpEnabled;
                    }
                }
            }
        }

        private static CachedToolTipData GetOriginalTooltipCache(string id)
        {
            CachedToolTipData cachedToolTipData;
            if (s_originalTooltipCache.TryGetValue(id, out cachedToolTipData))
                return cachedToolTipData;

            return null;
        }

        private static void SetOriginalTooltipCache(string id, CachedToolTipData tooltipData)
        {
            // Indexer assignment overwrites any existing entry rather than throwing on a duplicate
            // id.
            s_originalTooltipCache[id] = tooltipData;
        }
    }
}
