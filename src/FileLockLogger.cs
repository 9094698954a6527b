/*
 * Keeps a list of file paths under a "Locked Files" subkey of the current AutoCAD profile's key in
 * the current user's registry. The profile key is found from the CPROFILE system variable, or else
 * from the default value of the Profiles key. LockFile and UnlockFile add and remove entries, and
 * IsFileLocked checks the list that GetLockedFiles reads. Paths are matched after GetFullPath
 * normalization, ignoring case. FileLockEventArgs just pairs a path with a lock flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.DatabaseServices;
using Microsoft.Win32;

namespace Autodesk.Civil.UIWindows
{
    public class FileLockEventArgs
    {
        public FileLockEventArgs (string filePath, bool isLocked)
        {
            FilePath = filePath;
            LockStatus = isLocked;
        }
        public string FilePath { get; }
        public bool LockStatus { get; }
    }

    internal static class FileLockLogger
    {
        #region FileLockLogger
        private const string KEY_LOCKEDFILES = "Locked Files";

        private static RegistryKey createLockedFilesKey (RegistryKey profKey)
        {
            return profKey.CreateSubKey (KEY_LOCKEDFILES);
        }

        private static RegistryKey getLockedFilesKey (RegistryKey profKey, bool writable = true)
        {
            return profKey.OpenSubKey (KEY_LOCKEDFILES, writable);
        }

        /// <summary>
        /// Returns the writable profile key, or null when no profile name is found or its key is
        /// absent. Callers dispose the key.
        /// </summary>
        private static RegistryKey getRegistryKeyForProfile ()
        {
            string profPath = HostApplicationServices.Current.UserRegistryProductRootKey + @"\\Profiles\\";
            string profName = string.Empty;
            // Any exception while reading the profile name leaves it empty, which makes the method
            // return null.
            try
            {
                object obj = Application.GetSystemVariable ("CPROFILE");
                if (obj != null)
                    profName = (string) obj;
                else
                {
                    using RegistryKey rk = Registry.CurrentUser.OpenSubKey (profPath);
                    // Fallback when CPROFILE is null: the default value of the Profiles key is
                    // used as the profile name.
                    if (rk != null)
                    {
                        object val = rk.GetValue (null);
                        if (val != null)
                            profName = (string) val;
                    }
                }
            }
            catch
            {}
            if (string.IsNullOrEmpty (profName) == false)
            {
                RegistryKey retval = Registry.CurrentUser.OpenSubKey (string.Format ("{0}{1}", profPath, profName), true);
                if (retval != null)
                    return retval;
            }
            return null;
        }

        public static bool IsFileLocked (string filePath)
        {
            List<string> LockedFiles = GetLockedFiles ();
            // Both sides are normalized, so "C:\A\..\b.dwg" matches "c:\b.DWG". Relative paths
            // resolve against the current directory.
            return LockedFiles.Any (i => string.Equals (System.IO.Path.GetFullPath (i), System.IO.Path.GetFullPath (filePath), StringComparison.OrdinalIgnoreCase));
        }

        public static bool LockFile (string filePath)
        {
            // A path already in the list counts as success, so it never gets a second entry.
            if (IsFileLocked (filePath))
                return true;

            using RegistryKey rkSettings = getRegistryKeyForProfile ();
            if (rkSettings == null)
                return false;

            using RegistryKey lockedFilesReg = getLockedFilesKey (rkSettings) ?? createLockedFilesKey (rkSettings);

            int count = 0;
            string[] valueNames;

            // Finds the lowest numeric value name not in use. For example, existing names "0", "1"
            // and "3" give 2, which reuses gaps left by UnlockFile.
            for (valueNames = lockedFilesReg.GetValueNames (); valueNames.Contains (count.ToString ()); count++){}

            lockedFilesReg.SetValue (count.ToString (), filePath);
            return true;
        }

        public static bool UnlockFile (string filePath)
        {
            using RegistryKey rkSettings = getRegistryKeyForProfile ();
            if (rkSettings == null)
                return false;

            using RegistryKey lockedFilesReg = getLockedFilesKey (rkSettings);
            if (lockedFilesReg == null)
                return false;

            string[] valueNames = lockedFilesReg.GetValueNames ();
            // Only the first matching entry is deleted. The method returns true even when nothing
            // matched.
            string name = valueNames.FirstOrDefault (i => string.Equals (System.IO.Path.GetFullPath ((string) lockedFilesReg.GetValue (i)), System.IO.Path.GetFullPath (filePath), StringComparison.OrdinalIgnoreCase));
            if (string.IsNullOrEmpty (name) == false)
                lockedFilesReg.DeleteValue (name);
            return true;
        }

        public static List<string> GetLockedFiles ()
        {
            List<string> lockedFiles = new List<string> ();
            using RegistryKey rkSettings = getRegistryKeyForProfile ();
            if (rkSettings == null)
                return lockedFiles;

            using RegistryKey lockedFilesReg = getLockedFilesKey (rkSettings);
            if (lockedFilesReg == null)
                return lockedFiles;

            // Each value is cast to string, in the order the registry returns the names.
            return lockedFilesReg.GetValueNames ().Select (i => (string) lockedFilesReg.GetValue (i)).ToList ();
        }
        #endregion FileLockLogger
    }
}
