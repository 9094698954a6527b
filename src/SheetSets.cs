using System.Runtime.InteropServices;
using Autodesk.Civil.Internal;
using AcSmComponents.Interop;
using System;
using Autodesk.Civil.Settings;
using DesktopConnector = Autodesk.DesktopConnector.API;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Civil.UIWindows
{

    public class SheetSets
    {
        private AcSmSheetSetMgr m_ssMgr;
        private int m_ssMgrCookie = -1;
        private SheetSetEventHandler m_ssHandler = new SheetSetEventHandler ();
        //-------------------------------------------------------------------
        public void RegisterSheetSetMgrEvents ()
        {
            m_ssMgr = (AcSmSheetSetMgr) (Activator.CreateInstance (Type.GetTypeFromCLSID(new Guid("5E7291E1-0D0D-4489-A8A0-9A1A1892E5CF"))));
            // The cookie is the only handle for unregistering, so it must be kept until
            // UnRegisterSheetSetMgrEvents runs.
            m_ssMgrCookie = m_ssMgr.Register (m_ssHandler);
        }
        //-------------------------------------------------------------------
        public void UnRegisterSheetSetMgrEvents ()
        {
            // Requires RegisterSheetSetMgrEvents to have run first; otherwise m_ssMgr is null.
            m_ssMgr.Unregister (m_ssMgrCookie);
        }

        /// <summary>
        /// The data structure that manages the cookies.
        /// </summary>
        private struct CookieData
        {
            public CookieData (int database, int sheetset)
            {
                this.Database = database;
                this.SheetSet = sheetset;
            }

            public int Database { get; set; }

            public int SheetSet { get; set; }
        }

        /// <summary>
        /// This class implements the event sink managed by this system.
        /// </summary>
        public class SheetSetEventHandler : IAcSmEvents
        {
            // Cookie Manager
            private Dictionary<string, int> m_cookies = new Dictionary<string, int> (StringComparer.OrdinalIgnoreCase);

            /// <summary>
            /// This is the entry point where we get notified of any events that took place. Note: This should be the only
            /// place that we are getting called about all the events happening to any database that we have registered.
            /// </summary>
            /// <param name="eventcode">Info about what event took place.</param>
            /// <param name="comp">The sheet set component that the event is related to.</param>
            public void OnChanged (AcSmComponents.Interop.AcSmEvent eventcode, IAcSmPersist comp)
            {
                // Every event is resolved to its database file path first, since both the usage
                // records and the cookie table are keyed by that path.
                var database = comp.GetDatabase ();
                string filePath = database.GetFileName ();
                bool isCloud =  false;
                string itemId = string.Empty;
                string projectId = string.Empty;

                // Cloud lookup runs only for these three events; closing needs just the file path
                // for cookie cleanup.
                if (eventcode == AcSmEvent.ACSM_DATABASE_OPENED || eventcode == AcSmEvent.ACSM_DATABASE_LOCKED || eventcode == AcSmEvent.ACSM_DATABASE_CREATED)
                {
                    // Temporary files are skipped, so they are reported with IsCloud false and
                    // empty ids.
                    if (filePath.ToLower ().EndsWith (".tmp") == false)
                    {
                        isCloud = DCAPIWrapper.IsUnderBIMDocsDrive (filePath);
                        if (isCloud)
                        {
                            using (DesktopConnector.DesktopConnectorService dcService = new DesktopConnector.DesktopConnectorService ())
                            {
                                try
                                {
                                    var item = DCAPIWrapper.GetDesktopConnectorItem (dcService, filePath);
                                    if (item != null)
                                        itemId = item.Id.ToString ();
                                    projectId = DCAPIWrapper.GetProjectId (filePath);
                                }
                                catch { }
                            }
                        }
                    }
                }

                if (eventcode == AcSmEvent.ACSM_DATABASE_OPENED) // Event raised when the database is OPENED, this will have a file name.
                {
                    AdpWaypoint wpOSS = new AdpWaypoint ("CIV3D.OpenSheetSet");
                    wpOSS.addAttribute ("IsCloud", isCloud);
                    wpOSS.addAttribute ("ItemId", itemId, false);
                    wpOSS.addAttribute ("BIM360ProjectId", projectId, false);
                    wpOSS.reached ();
                    // Registering the handler on the database only once per path, compared
                    // case-insensitively, keeps a reopen from adding a second cookie.
                    if (m_cookies.Any (i => string.Equals (i.Key, filePath, StringComparison.OrdinalIgnoreCase)) == false)
                    {
                        int cookie = database.Register (this);
                        // The key is stored with the casing seen at open time.
                        m_cookies.Add (filePath, cookie);
                    }
                }
                else if (eventcode == AcSmEvent.ACSM_DATABASE_LOCKED)
                {
                    AdpWaypoint wpLSS = new AdpWaypoint ("CIV3D.LockSheetSet");
                    wpLSS.addAttribute ("IsCloud", isCloud);
                    wpLSS.addAttribute ("ItemId", itemId, false);
                    wpLSS.addAttribute ("BIM360ProjectId", projectId, false);
                    wpLSS.reached ();
                }
                else if (eventcode == AcSmEvent.ACSM_DATABASE_CREATED)
                {
                    AdpWaypoint wpCSS = new AdpWaypoint ("CIV3D.CreateSheetSet");
                    wpCSS.addAttribute ("IsCloud", isCloud);
                    wpCSS.addAttribute ("ItemId", itemId, false);
                    wpCSS.addAttribute ("BIM360ProjectId", projectId, false);
                    wpCSS.reached ();
                }
                else if (eventcode == AcSmEvent.ACSM_DATABASE_IS_CLOSING) // Event raised when closing database, this will have a file name.
                {
                    // Event raised when closing, a event handler needs to be removed
                    if (m_cookies.Any (i => string.Equals (i.Key, filePath, StringComparison.OrdinalIgnoreCase)))
                    {
                        database.Unregister (m_cookies [filePath]);
                        m_cookies.Remove (filePath);
                    }
                }
            }
        }
    }
}
