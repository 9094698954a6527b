/*
 * A ribbon tab that saves its visible and active state in the current user's registry, under the
 * General key of the current profile, with one value per tab. The constructor works out that key
 * once and caches it in a static field shared by all tabs. It then loads the saved state into
 * IsVisible and IsActive, and only after that subscribes to PropertyChanged, so that later changes
 * to either property are written back as "Yes" or "No".
 */
using System;
using Autodesk.Windows;

namespace Autodesk.Civil.UIWindows
{
    internal class BelretecRibbonTab : RibbonTab
    {
        private readonly string regNameShowPrefix = "C3D_ShowRibbon_";
        private readonly string regNameActivePrefix = "C3D_ActiveRibbon_";
        private readonly string strYes = "Yes";
        private readonly string strNo = "No";
        private readonly string propertyNameIsVisible = "IsVisible";
        private readonly string propertyNameIsActive = "IsActive";
        private readonly string ribbonTabId;
        /// <summary>
        /// An empty string means the key is not known yet. If the lookup fails, the field stays
        /// empty, so reads return their defaults and writes are skipped, and the next tab
        /// constructed tries the lookup again.
        /// </summary>
        private static string regCurProfileGeneralKeyName = string.Empty;
        private static readonly string regProfiles = @"\Profiles\";
        private static readonly string regGeneral = @"\General\";
        private static readonly string strCurProfile = "CPROFILE";

        public BelretecRibbonTab(string tabId)
        {
            // Get profile name
            getCurProfileGeneralRegKey();

            // This must be set before getVisible and getActive run, because both value names are
            // built from the tab id. For example, a tab id of "X" gives the value names
            // "C3D_ShowRibbon_X" and "C3D_ActiveRibbon_X".
            ribbonTabId = tabId;
            IsVisible = getVisible();
            IsActive = getActive();

            // The handler is attached after the initial assignments, so loading the saved state
            // does not write it straight back to the registry.
            base.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(BelretecRibbonTab_PropertyChanged);
        }

        private void BelretecRibbonTab_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Changes to any other property are ignored.
            if (e.PropertyName == propertyNameIsVisible)
                storeIsVisible(IsVisible);
            else if (e.PropertyName == propertyNameIsActive)
                storeIsActive(IsActive);
        }

        private static void getCurProfileGeneralRegKey()
        {
            // Any exception here is swallowed and leaves the cached key empty.
            try
            {
                // Get profile name
                if (regCurProfileGeneralKeyName != string.Empty)
                    return;
                // The finished key is the product root, then "\Profiles\", then the profile name,
                // then "\General\".
                string acadAppKeyName = Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.Current.UserRegistryProductRootKey + regProfiles;
                //We must use the below method to get the profile name instead of Microsoft.Win32.Registry.LocalMachine.OpenSubKey (fail in 64 bit OS)
                object profileName = Autodesk.AutoCAD.ApplicationServices.Core.Application.GetSystemVariable(strCurProfile);
                if (profileName != null)
                {
                    regCurProfileGeneralKeyName = acadAppKeyName + profileName.ToString() + regGeneral;
                    return;
                }
                else
                {
                    using Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(acadAppKeyName);
                    // If CPROFILE gives null, the profile name is instead taken from the default
                    // (unnamed) value of the Profiles key.
                    if (key != null)
                    {
                        object defaultProfileName = key.GetValue(null);
                        if (defaultProfileName != null)
                            regCurProfileGeneralKeyName = acadAppKeyName + defaultProfileName.ToString() + regGeneral;
                    }
                }
            }
            catch { }
        }

        private string regValueNameShowRibbon { get { return regNameShowPrefix + ribbonTabId; } }

        private Boolean getValueData(string regKeyName, Boolean defaultValue)
        {
            // A value counts as true when it equals "yes" ignoring case, so "YES" gives true and
            // "1" gives false. A missing key or value returns the default.
            if (regCurProfileGeneralKeyName == string.Empty) return defaultValue;
            using Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(regCurProfileGeneralKeyName);
            if (key != null)
            {
                Object storedValue = key.GetValue(regKeyName);
                if (storedValue != null)
                    return (storedValue.ToString().ToLower() == strYes.ToLower());
            }
            return defaultValue;
        }

        private Boolean getVisible()
        {
            // A tab with no saved setting starts out visible.
            return getValueData(regValueNameShowRibbon, true);
        }

        private void storeIsVisible(Boolean isVisible)
        {
            storeRegValue(regValueNameShowRibbon, isVisible);
        }

        private void storeRegValue(string regValueName, Boolean valueData)
        {
            try
            {
                if (regCurProfileGeneralKeyName == string.Empty) return;
                //User registry root key - HKEY_CURRENT_USER
                using Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(regCurProfileGeneralKeyName, true);
                if (key != null)
                {
                    String value = valueData ? strYes : strNo;
                    key.SetValue(regValueName, value);
                }
            }
            catch { }
        }

        private string regValueNameActiveRibbon { get { return regNameActivePrefix + ribbonTabId; } }

        private Boolean getActive()
        {
            // A tab with no saved setting starts out inactive.
            return getValueData(regValueNameActiveRibbon, false);
        }

        private void storeIsActive(Boolean isActive)
        {
            storeRegValue(regValueNameActiveRibbon, isActive);
        }


    }
}
