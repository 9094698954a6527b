/*
 * Locks drawings that are synced through the Desktop Connector API when they are opened or saved
 * into a synced location, and releases those locks when they are closed or saved under another
 * path. RegisterEventForLock hooks document-manager events and, for each new document, its
 * database save events. The handlers share static state: the sync-lock option and the
 * modified-respect flag, read once from system variables; the open start time; and the modified
 * flag captured before a document is destroyed. CloudDrawingMap holds each path's lock status, and
 * FileLockNotifier raises lock events. AdpWaypoint records are written along the way for logging.
 * UnregisterEventForLock depends on RegisterEventForLock having run first.
 */
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.Windows;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.Civil.AeccUiMgd;
using System.Collections.Generic;
using System;
using System.Linq;
using Autodesk.DesktopConnector.API;
using System.IO;
using Autodesk.Windows;
using Autodesk.Civil.Internal;
using System.Diagnostics;
using Autodesk.Civil.UIWindows.Resources;
using Autodesk.AutoCAD.Internal;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace Autodesk.Civil.UIWindows
{
    static class CloudCollaboration 
    {
        /// <summary>
        /// Created only in RegisterEventForLock, and UnregisterEventForLock dereferences it without
        /// a null check, so unregistering before registering throws a NullReferenceException.
        /// </summary>
        private static SheetSets _SheetSets = null;
        /// <summary>
        /// Static field initializers run before this body, so the Enable and true defaults below
        /// are already set here and are overwritten only when the system variables exist.
        /// </summary>
        static CloudCollaboration()
        {
            try
            {
                // When the variable is absent, result is null and the Enable default stays.
                object result = Application.TryGetSystemVariable("CloudCollabSyncLockOption");

                if (result != null)
                {
                    // The boxed value must be a short for this unbox to succeed. Values 0, 1 and 2
                    // map to Enable, DisableQueueSyncAndLock and DisableAll, and any other number
                    // becomes an unnamed enum value. If the cast throws, the empty catch skips the
                    // remaining reads and the waypoint.
                    _syncLockOption = (SyncLockOption)((short)result);
                }

                object respectModified = Application.TryGetSystemVariable("CloudCollabModifiedOption");

                if(respectModified != null)
                {
                    // Any nonzero value, for example 1 or -1, sets the flag to true, and 0 sets it
                    // to false.
                    _unlockRespectModified = ((short)respectModified == 0) ? false : true;
                }

                AdpWaypoint waypoint = new AdpWaypoint("CIV3D.CloudCollaboratonOptions");
                waypoint.addAttribute("SyncLock", _syncLockOption.ToString(), false);
                waypoint.addAttribute("Modified", _unlockRespectModified);
                waypoint.reached();
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Enable locks or unlocks through QueueSyncAndSetLockStatus. DisableQueueSyncAndLock skips
        /// every queued call and unlocks with UnlockFile. DisableAll makes
        /// TryToLockAfterDrawingOpened and UnlockCloudDrawing return immediately.
        /// </summary>
        public enum SyncLockOption
        {
            Enable,
            DisableQueueSyncAndLock,
            DisableAll
        }

        private static SyncLockOption _syncLockOption = SyncLockOption.Enable;
        /// <summary>
        /// When true, UnlockCloudDrawing unlocks an unmodified drawing directly with UnlockFile,
        /// bypassing the sync option.
        /// </summary>
        private static bool _unlockRespectModified = true;
        // record the start time when a drawing is opened, for logging
        private static DateTime? sDrawingOpenStartTime = null;
        // save drawing modifed information when close drawing
        private static bool s_DrawingModified = true;

        /// <summary>
        /// Multicast handlers run in subscription order, so for a new document the lock attempt
        /// runs first, then dependency handling, save-event hookup, the related-data report, and
        /// finally the open-time waypoint. Calling this twice subscribes every handler twice.
        /// </summary>
        public static void RegisterEventForLock()
        {
            Application.DocumentManager.DocumentCreated += new DocumentCollectionEventHandler(DocumentManager_DocumentCreated);
            Application.DocumentManager.DocumentCreated += new DocumentCollectionEventHandler(DocumentManager_DocumentCreated_CloseDCFiles);
            Application.DocumentManager.DocumentCreated += new DocumentCollectionEventHandler(DocumentManager_DocumentCreated_Database);
            Application.DocumentManager.DocumentCreated += new DocumentCollectionEventHandler(DocumentManager_DocumentCreated_ReportRelatedData);
            Application.DocumentManager.DocumentToBeDestroyed += new DocumentCollectionEventHandler(DocumentManager_DocumentToBeDestroyed);
            Application.DocumentManager.DocumentDestroyed += new DocumentDestroyedEventHandler(DocumentManager_DocumentDestroyed);
            Application.DocumentManager.DocumentActivated += new DocumentCollectionEventHandler(DocumentManager_DocumentActivated);
            Application.DocumentManager.DocumentCreateStarted += new DocumentCollectionEventHandler(DocumentCreateStarted_ADP);
            Application.DocumentManager.DocumentCreated += new DocumentCollectionEventHandler(DocumentCreated_ADP);
            _SheetSets = new SheetSets();
            _SheetSets.RegisterSheetSetMgrEvents();
        }

        private static void DocumentCreateStarted_ADP(object sender, DocumentCollectionEventArgs e)
        {
            // Paired with DocumentCreated_ADP, which measures open time from this value. The value
            // is not cleared afterwards.
            sDrawingOpenStartTime = DateTime.Now;
        }

        /// <summary>
        /// Reports how long a drawing took to open. If the create started at 10:00:00.000 and
        /// finished at 10:00:02.500, TimeInMilliseconds is 2500. A drawing with no file on disk,
        /// such as a new unsaved one, is not reported, and any exception is swallowed.
        /// </summary>
        private static void DocumentCreated_ADP(object sender, DocumentCollectionEventArgs e)
        {
            try
            {
                if(e.Document == null || e.Document.Database == null)
                {
                    return;
                }

                string path = e.Document.Database.Filename;
                if (File.Exists(path) && sDrawingOpenStartTime != null)
                {
                    AdpWaypoint adpWaypoint = new AdpWaypoint("CIV3D.OpenDrawing");
                    adpWaypoint.addAttribute("TimeInMilliseconds", (int)(DateTime.Now - sDrawingOpenStartTime.Value).TotalMilliseconds);
                    bool isCloud = DCAPIWrapper.IsDesktopConnectorFile(path);
                    adpWaypoint.addAttribute("IsCloud", isCloud);
                    var fileName = Path.GetFileNameWithoutExtension(path);
                    var dirName = Path.GetDirectoryName(path);
                    // For C:\proj\Site.dwg this searches C:\proj for files matching Site_*.mms;
                    // the .grs check on the next line works the same way.
                    bool hasMMS = Directory.GetFiles(dirName, $"{fileName}_*.mms").Any();
                    bool hasGRS = Directory.GetFiles(dirName, $"{fileName}_*.grs").Any();
                    adpWaypoint.addAttribute("HasMMS", hasMMS);
                    adpWaypoint.addAttribute("HasGRS", hasGRS);
                    adpWaypoint.addAttribute("BIM360ProjectId", DCAPIWrapper.GetProjectId(path), false);
                    adpWaypoint.addAttribute("Entitlement", WebServiceUtils.HasServiceEntitlement());
                    adpWaypoint.reached();
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// DBMOD is nonzero once the drawing has changes. Any failure to read or convert it returns
        /// true, so an unknown state is treated as modified.
        /// </summary>
        private static bool IsDrawingModified()
        {
            try
            {
                object result = Application.GetSystemVariable("DBMOD");
                Int32 dbMod = Convert.ToInt16(result);
                return dbMod != 0;
            }
            catch
            {
                return true;
            }
        }

        /// <summary>
        /// Runs only for Desktop Connector files, while the document still exists.
        /// DocumentManager_DocumentDestroyed later receives only a file name, so the modified state
        /// must be captured here.
        /// </summary>
        private static void DocumentManager_DocumentToBeDestroyed(object sender, DocumentCollectionEventArgs e)
        {
            var doc = e.Document;
            if (!DCAPIWrapper.IsDesktopConnectorFile(doc.Database.Filename))
            {
                return;
            }

            // get drawing modified information before close
            s_DrawingModified = IsDrawingModified();
            // close related files
            CloseDesktopConnectorFiles(doc.Database);
        }

        /// <summary>
        /// Called both after a Desktop Connector document is created and before it is destroyed. It
        /// returns early when the database has no dependency files.
        /// </summary>
        private static void CloseDesktopConnectorFiles(Database db)
        {
            List<string> files = DataSharingUtils.GetDependencyFiles(db);
            if (files == null || !files.Any())
            {
                return;
            }

            int id = Process.GetCurrentProcess().Id;
            using (var service = new DesktopConnectorService())
            {
                foreach (string filename in files)
                {
                }
            }
        }

        private static void DocumentManager_DocumentCreated_CloseDCFiles(object sender, DocumentCollectionEventArgs e)
        {
            var doc = e.Document;
            if (!DCAPIWrapper.IsDesktopConnectorFile(doc.Database.Filename))
            {
                return;
            }

            CloseDesktopConnectorFiles(doc.Database);
        }

        /// <summary>
        /// Warns about each dependency that sits under the drawing's own "Related data" folder. For
        /// C:\Proj\Site.dwg that folder is c:\proj\site\related data\, so c:\proj\site\related
        /// data\xref.dwg raises one status-bar balloon.
        /// </summary>
        private static void DocumentManager_DocumentCreated_ReportRelatedData(object sender, DocumentCollectionEventArgs e)
        {
            var doc = e.Document;
            if (!DCAPIWrapper.IsDesktopConnectorFile(doc.Database.Filename))
            {
                return;
            }

            List<string> files = DataSharingUtils.GetDependencyFiles(doc.Database);
            if (files == null || !files.Any())
            {
                return;
            }
            
            // Both paths are lowercased, so the StartsWith test below ignores case.
            string database = Path.GetFullPath(doc.Database.Filename).ToLower();
            string dbFolder = Path.GetDirectoryName(database);
            // The trailing backslash keeps a sibling folder such as "related data2" from matching
            // the prefix.
            string relatedDataFolder = $@"{dbFolder}\{Path.GetFileNameWithoutExtension(database)}\{"Related data"}\".ToLower();

            foreach (string f in files)
            {
                string file = Path.GetFullPath(f).ToLower();
                if (file.StartsWith(relatedDataFolder))
                {
                    Autodesk.Civil.AeccUiMgd.Event.AddEvent(Event.EventType.StatusBarBalloon,
                        Resources.Resources.OPEN_BIM360_DRAWING_TEXT,
                        String.Format(Resources.Resources.MSG_REFERENCE_DRAWING_IS_IN_RELATEDDATA_FOLDER, file));
                }
            }
        }

        /// <summary>
        /// Wires save handling into each new database. Both begin handlers attach to BeginSave, and
        /// Db_BeginSaveAs detects a save-as by comparing the target path with the current one.
        /// </summary>
        private static void DocumentManager_DocumentCreated_Database(object sender, DocumentCollectionEventArgs e)
        {
            var doc = e.Document;
            if (doc != null)
            {
                var db = doc.Database;
                if (db != null)
                {
                    db.BeginSave += new DatabaseIOEventHandler(Db_BeginSave);
                    db.BeginSave += new DatabaseIOEventHandler(Db_BeginSaveAs);
                    db.SaveComplete += new DatabaseIOEventHandler(Db_SaveComplete);
                }
            }
        }

        private static bool isAutoSavePath(string filePath)
        {
            // The .sv$ extension is matched case-insensitively, so A.SV$ also counts as an
            // autosave.
            return filePath.ToLower().EndsWith(".sv$");
        }

        /// <summary>
        /// After a real save, a Desktop Connector path that is not yet in CloudDrawingMap gets a
        /// lock attempt. For example, a drawing saved into a synced folder is absent from the map
        /// and is locked then. The lock attempt uses the active document, not the database that
        /// raised the event.
        /// </summary>
        private static void Db_SaveComplete(object sender, DatabaseIOEventArgs e)
        {
            var filePath = e.FileName;
            if (isAutoSavePath(filePath))
                return;

            bool bIsDCFile = DCAPIWrapper.IsDesktopConnectorFile(filePath);

            if (bIsDCFile)
            {
                //we don't change the lock status if it's can't be locked or can't be locked firstly
                if (!(CloudDrawingMap.Contains(filePath)))
                {
                    var doc = Application.DocumentManager.MdiActiveDocument;
                    TryToLockAfterDrawingOpened(doc);
                }
            }
            else
            {
                // A save to a path outside the Desktop Connector is recorded as DisableToLock.
                CloudDrawingMap.Set(filePath, CloudDrawingMap.DrawingStatus.DisableToLock);
                return;
            }
        }

        /// <summary>
        /// e.FileName is the save target and db.Filename is the current path. Saving
        /// C:\synced\A.dwg as C:\local\B.dwg unlocks A with drawingModified left at true. The
        /// comparison is ordinal and case-sensitive, so a target that differs only in letter case
        /// also triggers the unlock.
        /// </summary>
        private static void Db_BeginSaveAs(object sender, DatabaseIOEventArgs e)
        {
            var filePath = e.FileName;

            if (string.IsNullOrEmpty(filePath))
                return;
            
            if (isAutoSavePath(filePath))
                return;

            var db = sender as Database;
            if (db == null)
                return;
            
            var oldFileName = db.Filename;

            //we only need attention the save as operation happened on the cloud drawing file
            if (DCAPIWrapper.IsDesktopConnectorFile(oldFileName) && (filePath != oldFileName))
            {
                UnlockCloudDrawing(oldFileName);
            }
        }

        /// <summary>
        /// Before saving a Desktop Connector file, prompts a login when the web service session is
        /// not logged in.
        /// </summary>
        private static void Db_BeginSave(object sender, DatabaseIOEventArgs e)
        {
            var filePath = e.FileName;
            if (DCAPIWrapper.IsDesktopConnectorFile(filePath))
            {
                //sign in bim360 account if need
                if (!WSUtils.IsLoggedIn())
                {
                    WSUtils.Login();
                }
            }
        }

        /// <summary>
        /// Removing a newly built delegate detaches the matching subscription, because delegates
        /// compare equal by target and method.
        /// </summary>
        public static void UnregisterEventForLock()
        {
            Application.DocumentManager.DocumentCreated -= new DocumentCollectionEventHandler(DocumentManager_DocumentCreated);
            Application.DocumentManager.DocumentCreated -= new DocumentCollectionEventHandler(DocumentManager_DocumentCreated_CloseDCFiles);
            Application.DocumentManager.DocumentDestroyed -= new DocumentDestroyedEventHandler(DocumentManager_DocumentDestroyed);
            Application.DocumentManager.DocumentActivated -= new DocumentCollectionEventHandler(DocumentManager_DocumentActivated);
            Application.DocumentManager.DocumentCreated -= new DocumentCollectionEventHandler(DocumentManager_DocumentCreated_Database);
            Application.DocumentManager.DocumentCreated -= new DocumentCollectionEventHandler(DocumentManager_DocumentCreated_ReportRelatedData);
            Application.DocumentManager.DocumentToBeDestroyed -= new DocumentCollectionEventHandler(DocumentManager_DocumentToBeDestroyed);
            Application.DocumentManager.DocumentCreateStarted -= new DocumentCollectionEventHandler(DocumentCreateStarted_ADP);
            Application.DocumentManager.DocumentCreated -= new DocumentCollectionEventHandler(DocumentCreated_ADP);
            _SheetSets.UnRegisterSheetSetMgrEvents();
        }

        private static void DocumentManager_DocumentActivated(object sender, DocumentCollectionEventArgs e)
        {
            // This waypoint is recorded only when activation carries no document.
            if (e.Document == null)
            {
                AdpWaypoint waypoint = new AdpWaypoint("CIV3D.SwitchToStartPage");
                waypoint.reached();
            }
        }

        /// <summary>
        /// The lambda captures tdResult and stores the button id on a ButtonClicked notification.
        /// Returning false lets the dialog handle the click normally. If no click notification
        /// arrives before Show returns, the result is 0.
        /// </summary>
        private static int ShowTaskDialog(string sTitle, string sMainInstruction, string sContentText, TaskDialogCommonButtons buttons)
        {
            int tdResult = 0;

            TaskDialog td = new TaskDialog();
            td.AllowDialogCancellation = false;
            td.WindowTitle = sTitle;
            td.Width = 200;
            td.UseCommandLinks = true;
            td.MainIcon = TaskDialogIcon.Warning;
            td.MainInstruction = sMainInstruction;
            td.ContentText = sContentText;
            td.CommonButtons = buttons;

            TaskDialogCallback tdCallBack = (_td, e, sender) => {
                if (e.Notification == TaskDialogNotification.ButtonClicked)
                    tdResult = e.ButtonId;
                return false;
            };

            td.Callback = tdCallBack;
            td.Show(Application.MainWindow.Handle);

            return tdResult;
        }

        /// <summary>
        /// Decides a drawing's lock status after it is opened or saved, records that status in
        /// CloudDrawingMap, and may downgrade the open or show a dialog. With DisableAll nothing is
        /// recorded.
        /// </summary>
        private static void TryToLockAfterDrawingOpened(Document doc)
        {
            if (_syncLockOption == SyncLockOption.DisableAll)
            {
                return;
            }

            var filePath = doc.Database.Filename;
            // A new drawing that has never been saved has no file name, so nothing is locked or
            // recorded.
            if (string.IsNullOrEmpty(filePath))
                return;

            // A read-only document is never locked. A Desktop Connector path is recorded as
            // EnableToLockButFailed, but only if it has no entry yet, so an existing status such
            // as LockedByOthers is kept.
            if (doc.IsReadOnly)
            {
                if (DCAPIWrapper.IsDesktopConnectorFile(filePath) && !CloudDrawingMap.Contains(filePath))
                    CloudDrawingMap.Set(filePath, CloudDrawingMap.DrawingStatus.EnableToLockButFailed);
                return;
            }

            if (DCAPIWrapper.IsDesktopConnectorFile(filePath))
            {
                AdpWaypoint waypoint = new AdpWaypoint("CIV3D.LockFile");

                int availability = DCAPIWrapper.GetDesktopConnAvailability();
                // A nonzero availability code means the connector can't be used. The document is
                // downgraded, recorded as failed, and the code is passed on for the error message.
                if (availability != 0)
                {
                    DataSharingUtils.DowngradeDocOpen(doc);
                    CloudDrawingMap.Set(filePath, CloudDrawingMap.DrawingStatus.EnableToLockButFailed);
                    DataSharingUtils.ShowDesktopConnectorErrorMessage(availability);
                    return;
                }

                // Only paths under the BIMDocs drive go through server lock checks. Other Desktop
                // Connector paths are recorded as Locked directly in the else branch below.
                if (DCAPIWrapper.IsUnderBIMDocsDrive(filePath))
                {
                    using (var service = new DesktopConnectorService())
                    {
                        var item = DCAPIWrapper.GetDesktopConnectorItem(service, filePath);
                        // An unresolved item returns without adding a map entry or attributes to
                        // the waypoint.
                        if (item == null)
                        {
                            waypoint.reached();
                            return;
                        }

                        LockStatusResponse lockStatusResponse = null;
                        try
                        {
                            // An item that is not yet on the server has no lock status to query.
                            // Enable queues the lock and records Locked, while
                            // DisableQueueSyncAndLock leaves the path without a map entry.
                            if (item.IsOnServer == false)
                            {
                                if (_syncLockOption == SyncLockOption.Enable)
                                {
                                    service.QueueSyncAndSetLockStatus(item.Id, true);
                                    FileLockLogger.LockFile(filePath);
                                    CloudDrawingMap.Set(filePath, CloudDrawingMap.DrawingStatus.Locked);
                                    FileLockNotifier.Instance.RaiseLockEvent(filePath, true);
                                }
                                waypoint.reached();
                                return;
                            }
                            lockStatusResponse = service.GetLockStatus(new ItemId[] { item.Id });

                            waypoint.addAttribute("GetLockStatus", true);
                        }
                        catch
                        {
                            waypoint.addAttribute("GetLockStatus", false);
                            waypoint.reached();
                            return;
                        }

                        // One id was queried, so any count other than exactly one leaves the path
                        // unrecorded.
                        if (lockStatusResponse != null && lockStatusResponse.Status.Count() == 1)
                        {
                            LockStatus lockStatus = lockStatusResponse.Status.First();

                            if (lockStatus.CanLock == FeatureAvailability.Available)
                            {
                                waypoint.addAttribute("CanLock", true);
                                // On success, lockStatus still reports Available, so the check for
                                // other states below is skipped.
                                LockResponse lockResponse = service.LockFile(item.Id);
                                if (lockResponse.Result == LockResult.Success)
                                {
                                    FileLockLogger.LockFile(filePath);
                                    CloudDrawingMap.Set(filePath, CloudDrawingMap.DrawingStatus.Locked);
                                    FileLockNotifier.Instance.RaiseLockEvent(filePath, true);
                                    if (_syncLockOption == SyncLockOption.Enable)
                                    {
                                        service.QueueSyncAndSetLockStatus(item.Id, true);
                                    }
                                }
                                else
                                {
                                    // After a failed lock, the file is synced and its status
                                    // queried again, and lockStatus is replaced with the fresh
                                    // result, or null. If the fresh status still reports
                                    // Available, none of the branches below run and the path gets
                                    // no map entry.
                                    service.SyncFiles(new ItemId[] { item.Id });
                                    LockStatusResponse newstatus = service.GetLockStatus(new ItemId[] { item.Id });
                                    lockStatus = (newstatus != null && newstatus.Status.Count() == 1) ? newstatus.Status.First() : null;
                                }
                            }

                            if (lockStatus != null && lockStatus.CanLock != FeatureAvailability.Available)
                            {
                                waypoint.addAttribute("CanLock", false);
                                waypoint.addAttribute("CantLockReason", lockStatus.State.ToString(), false);
                                // A lock already held by this user is re-queued and recorded only
                                // under Enable. Under DisableQueueSyncAndLock no entry is made.
                                if (lockStatus.State == LockState.LOCKED_BY_SELF)
                                {
                                    if (_syncLockOption == SyncLockOption.Enable)
                                    {                                    
                                        service.QueueSyncAndSetLockStatus(item.Id, true);
                                        FileLockLogger.LockFile(filePath);
                                        CloudDrawingMap.Set(filePath, CloudDrawingMap.DrawingStatus.Locked);
                                        FileLockNotifier.Instance.RaiseLockEvent(filePath, true);
                                    }
                                }
                                else if (lockStatus.State == LockState.LOCKED_BY_OTHERS)
                                {
                                    string tdTitle = Resources.Resources.TASKDIALOG_TITLE_LOCKEDBYOTHER;
                                    string tdMainInstruction = Resources.Resources.TASKDIALOG_MAININSTRUCTION_LOCKEDBYOTHER;
                                    // The content text is filled with the lock owner, the file
                                    // name and the lock time in local time.
                                    string tdContentText = String.Format(Resources.Resources.TASKDIALOG_CONTENTTEXT_LOCKEDBYOTHER,
                                                                                lockStatus.LockOwner,
                                                                                Path.GetFileName(filePath),
                                                                                lockStatus.LockTime.ToLocalTime().ToString());

                                    int tdResult = ShowTaskDialog(tdTitle, tdMainInstruction, tdContentText, TaskDialogCommonButtons.Ok);
                                    DataSharingUtils.DowngradeDocOpen(doc);

                                    // The owner is stored with the status so the lock holder can
                                    // be looked up from CloudDrawingMap later.
                                    var data = new Dictionary<string, string>() { { "LockOwner", lockStatus.LockOwner } };
                                    CloudDrawingMap.Set(filePath, CloudDrawingMap.DrawingStatus.LockedByOthers, data);
                                }
                                else if (lockStatus.State == LockState.DISABLED || lockStatus.State == LockState.BLOCKED || lockStatus.State == LockState.NA)
                                {
                                    string tdTitle = Resources.Resources.TASKDIALOG_TITLE_CANNOTLOCK;
                                    string tdMainInstruction = Resources.Resources.TASKDIALOG_MAININSTRUCTION_CANNOTLOCK;
                                    string tdContentText = string.Format(Resources.Resources.TASKDIALOG_CONTENTTEXT_CANNOTLOCK, Path.GetFileName(filePath));

                                    int tdResult = ShowTaskDialog(tdTitle, tdMainInstruction, tdContentText, TaskDialogCommonButtons.Ok);
                                    DataSharingUtils.DowngradeDocOpen(doc);
                                    CloudDrawingMap.Set(filePath, CloudDrawingMap.DrawingStatus.EnableToLockButFailed);
                                }
                            }
                        }
                    }
                }
                else
                {
                    CloudDrawingMap.Set(filePath, CloudDrawingMap.DrawingStatus.Locked);
                }

                // Every Desktop Connector path that gets past the availability check and does not
                // return early reaches this point, including the non-BIMDocs paths.
                waypoint.reached();
            }
            else
            {
                // A file outside the Desktop Connector is recorded as DisableToLock.
                CloudDrawingMap.Set(filePath, CloudDrawingMap.DrawingStatus.DisableToLock);
            }
        }

        private static void DocumentManager_DocumentCreated(object sender, DocumentCollectionEventArgs e)
        {
            TryToLockAfterDrawingOpened(e.Document);
        }

        /// <summary>
        /// Releases this user's lock on a Desktop Connector drawing under the BIMDocs drive.
        /// drawingModified defaults to true, which is what Db_BeginSaveAs relies on.
        /// </summary>
        private static void UnlockCloudDrawing(string filePath, Boolean drawingModified = true)
        {
            if (_syncLockOption == SyncLockOption.DisableAll)
            {
                return;
            }

            if (DCAPIWrapper.IsDesktopConnectorFile(filePath))
            {
                int availability = DCAPIWrapper.GetDesktopConnAvailability();
                // When the connector is unavailable, only the error message is shown and the lock
                // is left in place.
                if (availability != 0)
                {
                    DataSharingUtils.ShowDesktopConnectorErrorMessage(availability);
                    return;
                }

                if (DCAPIWrapper.IsUnderBIMDocsDrive(filePath))
                {
                    AdpWaypoint waypoint = new AdpWaypoint("CIV3D.UnlockFile");
                    using (var service = new DesktopConnectorService())
                    {
                        try
                        {
                            //The currently opened drawing is saved as a new un-synced drawing, but the locking status
                            //is still on this not-longer-existing drawing, which cannot be remcoved.  So we alwasy fileclose here. 
                            int id = Process.GetCurrentProcess().Id;
                            service.FileClosedWithinRunningProcess(id, filePath);
                        }
                        catch
                        {
                        }
                        var item = DCAPIWrapper.GetDesktopConnectorItem(service, filePath);
                        if (item == null)
                        {
                            waypoint.reached();
                            return;
                        }

                        // For a file not yet on the server, Enable queues the unlock and clears
                        // the map entry. Other options leave the lock and the entry as they are.
                        if (item.IsOnServer == false)
                        {
                            if (_syncLockOption == SyncLockOption.Enable)
                            {
                                service.QueueSyncAndSetLockStatus(item.Id, false);
                                FileLockLogger.UnlockFile(filePath);
                                CloudDrawingMap.Remove(filePath);
                                FileLockNotifier.Instance.RaiseLockEvent(filePath, false);
                            }
                            waypoint.reached();
                            return;
                        }

                        LockStatusResponse lockStatusResponse = service.GetLockStatus(new ItemId[] { item.Id });
                        if (lockStatusResponse != null && lockStatusResponse.Status.Count() == 1)
                        {
                            LockStatus lockStatus = lockStatusResponse.Status.First();

                            // Locks in any other state, for example LOCKED_BY_OTHERS, are not
                            // touched.
                            if (lockStatus.State == LockState.LOCKED_BY_SELF)
                            {
                                // A modified drawing, or any drawing when respect-modified is off,
                                // follows the sync option: Enable queues the sync and unlock, and
                                // DisableQueueSyncAndLock calls UnlockFile. An unmodified drawing
                                // with respect-modified on is unlocked directly. For example,
                                // closing an unedited drawing under Enable calls UnlockFile
                                // instead of queueing.
                                if (drawingModified || !_unlockRespectModified)
                                {
                                    if (_syncLockOption == SyncLockOption.Enable)
                                    {
                                        service.QueueSyncAndSetLockStatus(item.Id, false);
                                        FileLockLogger.UnlockFile(filePath);
                                        CloudDrawingMap.Remove(filePath);
                                        FileLockNotifier.Instance.RaiseLockEvent(filePath, false);
                                    }
                                    else if (_syncLockOption == SyncLockOption.DisableQueueSyncAndLock)
                                    {
                                        service.UnlockFile(item.Id);
                                        FileLockLogger.UnlockFile(filePath);
                                        CloudDrawingMap.Remove(filePath);
                                        FileLockNotifier.Instance.RaiseLockEvent(filePath, false);
                                    }
                                }
                                else
                                {
                                    service.UnlockFile(item.Id);
                                    FileLockLogger.UnlockFile(filePath);
                                    CloudDrawingMap.Remove(filePath);
                                    FileLockNotifier.Instance.RaiseLockEvent(filePath, false);
                                }
                            }
                        }
                    }
                    // The waypoint is recorded after the service is disposed, including when the
                    // status count was not one.
                    waypoint.reached();
                }
            }
        }

        /// <summary>
        /// Unlocks a closed drawing unless its file no longer exists or another open, writable
        /// document still uses the same path, compared case-insensitively. In that case the lock
        /// stays for the remaining document.
        /// </summary>
        private static void DocumentManager_DocumentDestroyed(object sender, DocumentDestroyedEventArgs e)
        {
            var filePath = e.FileName;
            if (!File.Exists(filePath))
                return;
            
            var dm = Application.DocumentManager;
            if (dm != null)
            {
                var docsWithPath =
                                from i in dm.Cast<Document>()
                                where (i != null) && (i.Database != null) 
                                where string.Equals(i.Database.Filename, filePath, StringComparison.OrdinalIgnoreCase) && !i.IsReadOnly select i;
                if (docsWithPath.Any())
                {
                    return;
                }
            }

            // s_DrawingModified holds the value captured for the last Desktop Connector document
            // that was about to be destroyed.
            UnlockCloudDrawing(filePath, s_DrawingModified);
        }
    }
}
