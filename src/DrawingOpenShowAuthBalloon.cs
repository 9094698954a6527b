/*
 * Shows a warning balloon, which the user can silence, when a drawing in a Desktop Connector drive
 * opens without C4C3D authorization while a collected reference status message for that file
 * reports the latest-version status. Init wires the document-manager events at once if the AxUi
 * service is registered, or otherwise when AxUi.arx is loaded. Between DocumentCreateStarted and
 * DocumentCreated, reference status messages collect in a shared static list. DocumentCreated then
 * checks them against the new document's name, clears the list and stops listening.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.Civil.AeccUiMgd;
using AeccDesktopConnector;
using ApplicationServicesApplication = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace Autodesk.Civil.UIWindows
{
    public class DrawingOpenShowAuthBalloon
    {
        /// <summary>
        /// Collects the reference status messages raised while a document is created.
        /// </summary>
        /// <param name="authMsg"></param>
        public static void OnReferenceStatusChanged(ManagedAuthMsg authMsg)
        {
            authMsgList.Add(authMsg);
        }

        /// <summary>
        /// Filled only between the start and end of a document creation, and emptied at the end of
        /// each creation.
        /// </summary>
        private static List<ManagedAuthMsg> authMsgList = new List<ManagedAuthMsg>();

        private const String AXUI_SERVICE = "AxUi";
        private const string AXUI_MODULE_NAME = "AxUi.arx";

        #region Event Handling
        /// <summary>
        /// Register events to monitor document creation
        /// Monitor the quitWillStart to unregister the event
        /// </summary>
        public static void Init()
        {
            if (SystemObjects.ServiceDictionary.Contains(AXUI_SERVICE))
            {
                RegisterDocMgrEvents();
            }
            else
            {
                // This handler stays attached until AxUi.arx loads and then removes itself, so the
                // document events are registered once by either path.
                SystemObjects.DynamicLinker.ModuleLoaded += DynamicLinker_ModuleLoaded;
            }
            ApplicationServicesApplication.QuitWillStart += Application_QuitWillStart;
        }

        private static void DynamicLinker_ModuleLoaded(object sender, DynamicLinkerEventArgs e)
        {
            // Compares only the file name, case-insensitively, so the module is matched whatever
            // folder it loads from.
            if (System.IO.Path.GetFileName(e.FileName).Equals(AXUI_MODULE_NAME, StringComparison.OrdinalIgnoreCase))
            {
                RegisterDocMgrEvents();
                SystemObjects.DynamicLinker.ModuleLoaded -= DynamicLinker_ModuleLoaded;
            }
        }

        private static void RegisterDocMgrEvents()
        {
            ApplicationServicesApplication.DocumentManager.DocumentCreateStarted += OnDocumentCreateStarted;
            ApplicationServicesApplication.DocumentManager.DocumentCreated += OnDocumentCreated;
        }

        private static void Application_QuitWillStart(object sender, EventArgs e)
        {
            // Unhooks the document events before shutdown. The status-changed handler is unhooked
            // separately for each document in OnDocumentCreated.
            ApplicationServicesApplication.DocumentManager.DocumentCreated -= OnDocumentCreated;
            ApplicationServicesApplication.DocumentManager.DocumentCreateStarted -= OnDocumentCreateStarted;
        }

        private static void OnDocumentCreateStarted(
            object                          sender,
            Autodesk.AutoCAD.ApplicationServices.DocumentCollectionEventArgs eventArgs)
        {
            AeccReferenceStatusUtils.getInstatnce().ReferenceStatusChanged += OnReferenceStatusChanged;
        }

        // Detect if the auth failed notification should be shown
        private static void OnDocumentCreated(
            object                          sender,
            Autodesk.AutoCAD.ApplicationServices.DocumentCollectionEventArgs eventArgs)
        {
            string fileName = ApplicationServicesApplication.DocumentManager.CurrentDocument.Name;
            // Evaluated before the list is cleared; clearing first would make this always false.
            Boolean outOfDate = isOutofDate(fileName);

            authMsgList.Clear();
            AeccReferenceStatusUtils.getInstatnce().ReferenceStatusChanged -= OnReferenceStatusChanged;

            // Show the failed auth notification if it has the latest xref while unauthorized.
            if (DesktopConnectorDrive.IsFileInDrives(fileName) &&
                !WebServiceUtils.IsC4C3DAuthorized() && outOfDate)
                showNoC4C3DAuthBallon();
        }

        private static Boolean isOutofDate(string fileName)
        {
            // Names are compared with exact, case-sensitive string equality against the active
            // document's Name.
            return authMsgList.Any(item => item.dataReferenceStatus == ManagedDataReferenceStatus.kLatestVersion && item.fileName == fileName);
        }

        private static void showNoC4C3DAuthBallon()
        {
            String msgId = Resources.Resources.BALLOON_APPNAME;
            String title = Resources.Resources.BALLOON_C4C3D_NO_AUTH_CONTENT;
            String mainMsg = Resources.Resources.BALLOON_C4C3D_NO_AUTH_MESSAGE;
            String category = Resources.Resources.BALLOON_CATEGORY;

            // "NoC4C3DAuth" is the message ID, and so also the key under which the
            // do-not-show-again choice is stored. The variable msgId is passed as the application
            // name.
            AeccInfoBalloon balloon = new AeccInfoBalloon("NoC4C3DAuth", msgId, title, mainMsg, category);
            balloon.Show();
        }
        #endregion
    }
}
