/*
 * Reads machine and user registry state and hands out writable per-user settings keys. Each
 * Get...RegistryKey method walks a fixed path below HKEY_CURRENT_USER\Software. At every level it
 * first tries to open the key for read-write and creates it when that fails, then disposes the
 * parent once the child is obtained, so only the final key is returned to the caller.
 * GetOfficeVersion reads a ProgID's CurVer value to get a version number. IsGhostscriptActive
 * probes HKEY_LOCAL_MACHINE uninstall entries once per process and caches the outcome in static
 * fields, which GhostScriptPath then reads.
 */
using System;
using Microsoft.Win32;

namespace DaldaNo
{
    /// <summary>
    /// Per-user settings keys live under HKEY_CURRENT_USER\Software\Evlavel. Each
    /// Get...RegistryKey method opens or creates its path and returns null on any failure instead
    /// of throwing.
    /// </summary>
    class RegCode
    {
        /// <summary>
        /// Set at the start of the first IsGhostscriptActive call, before any lookup, so later
        /// calls skip the probe even when it found nothing.
        /// </summary>
        static private bool mbGhostScriptChecked = false;
        /// <summary>
        /// Cached probe result; it stays false unless one of the uninstall-key lookups returned a
        /// key.
        /// </summary>
        static private bool mbGhostScriptActive = false;
        /// <summary>
        /// Cached executable path built from the uninstall key's App Path value; empty when the key
        /// lacked that value or nothing was found.
        /// </summary>
        static private string msGhostScriptPath = "";

        /// <summary>
        /// Returns the number after the last dot of the Outlook.Application\CurVer default value
        /// under HKEY_CLASSES_ROOT. It returns 0 when the ProgID or CurVer key is missing, when a
        /// lookup throws, or when the suffix isn't numeric.
        /// </summary>
        internal static int GetOfficeVersion()
        {
            //Get installed Office version
            int iVersion = 0;

            RegistryKey objRegKey = null;
            try
            {
                // Opened read-only; a missing ProgID returns null rather than throwing and is
                // handled just below.
                objRegKey = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey("Outlook.Application", Microsoft.Win32.RegistryKeyPermissionCheck.ReadSubTree);
            }
            catch (Exception ex1)
            {
                return 0;
            }
            if (objRegKey == null)
                return 0;

            // Keeps the ProgID key in its own variable so the finally block can dispose it whether
            // or not opening CurVer succeeds.
            RegistryKey objParentKey = objRegKey;
            try
            {
                // objRegKey is reused for the child, so after this line the only handle to the
                // parent is objParentKey.
                objRegKey = objRegKey.OpenSubKey("CurVer", Microsoft.Win32.RegistryKeyPermissionCheck.ReadSubTree);
            }
            catch (Exception ex1)
            {
                return 0;
            }
            finally
            {
                objParentKey.Dispose();
            }
            if (objRegKey == null)
                return 0;

            // A missing default value yields "0", which later parses to 0.
            string sVersion = objRegKey.GetValue("", "0").ToString();
            objRegKey.Dispose();
            try
            {
                // Worked example: "Outlook.Application.16" has its last dot at index 19, so
                // Substring(20) leaves "16". With no dot, LastIndexOf gives -1 and the whole
                // string is kept.
                sVersion = sVersion.Substring(sVersion.LastIndexOf(".") + 1);
            }
            catch (Exception ex)
            { }
            try
            {
                // The Visual Basic conversion throws on non-numeric text, such as a whole ProgID
                // kept because it had no dot; the empty catch then falls through to return 0.
                iVersion = Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(sVersion);
                return iVersion;
            }
            catch
            {
            }

            return 0;
        }

        /// <summary>
        /// Opens HKCU\Software\Evlavel\&lt;assembly simple name&gt;, creating each missing level.
        /// The returned key is writable, and the caller is responsible for disposing it.
        /// </summary>
        internal static RegistryKey GetAppRegistryKey()
        {
            //Check for existence and create 
            string sExeName = "";
            try
            {
                // AssemblyName.ToString gives the display name in the form "Name, Version=...,
                // Culture=..., PublicKeyToken=...". Cutting at the first comma leaves just the
                // simple name, which becomes the leaf subkey.
                sExeName = System.Reflection.Assembly.GetExecutingAssembly().GetName().ToString();
                sExeName = sExeName.Substring(0, sExeName.IndexOf(","));
            }
            catch (Exception ex)
            { }
            // Falls back to a fixed name so the chain below never receives an empty subkey name.
            if (string.IsNullOrEmpty(sExeName))
                sExeName = "Unknown";

            RegistryKey objRegKey = null;
            try
            {
                // Opening is tried first, and creating runs only when opening returns null or
                // throws, so an existing key and its values are reused.
                objRegKey = Registry.CurrentUser.OpenSubKey("Software", RegistryKeyPermissionCheck.ReadWriteSubTree);
            }
            catch (Exception ex1)
            {
            }
            if (objRegKey == null)
            {
                try
                {
                    objRegKey = Registry.CurrentUser.CreateSubKey("Software", RegistryKeyPermissionCheck.ReadWriteSubTree);
                }
                catch (Exception ex1)
                {
                    // Nothing has been opened yet at this point, so the method can return without
                    // disposing anything.
                    return null;
                }
            }
            if (objRegKey == null)
                return null;

            RegistryKey objSubKey = null;

            try
            {
                // Second level of the chain; it is opened relative to the Software key that is
                // still held.
                objSubKey = objRegKey.OpenSubKey("Evlavel", RegistryKeyPermissionCheck.ReadWriteSubTree);
            }
            catch (Exception ex2)
            {
            }
            if (objSubKey == null)
            {
                try
                {
                    objSubKey = objRegKey.CreateSubKey("Evlavel", RegistryKeyPermissionCheck.ReadWriteSubTree);
                }
                catch (Exception ex1)
                {
                    // The parent is disposed before returning null, so a failed creation leaves no
                    // key from this chain open.
                    objRegKey.Dispose();
                    return null;
                }
            }
            // The parent is released as soon as the child exists; from here only the child handle
            // is held.
            objRegKey.Dispose();
            if (objSubKey == null)
                return null;

            RegistryKey objSubKey2 = null;
            try
            {
                // Third and last level, named after the assembly, so each assembly gets its own
                // settings key.
                objSubKey2 = objSubKey.OpenSubKey(sExeName, RegistryKeyPermissionCheck.ReadWriteSubTree);
            }
            catch (Exception ex)
            {
            }
            if (objSubKey2 == null)
            {
                try
                {
                    objSubKey2 = objSubKey.CreateSubKey(sExeName, RegistryKeyPermissionCheck.ReadWriteSubTree);
                }
                catch (Exception ex1)
                {
                    // On failure the second-level key is the only one still open, since Software
                    // was already disposed.
                    objSubKey.Dispose();
                    return null;
                }
            }
            // After this point the leaf key is the only open handle, and its ownership passes to
            // the caller.
            objSubKey.Dispose();

            if (objSubKey2 == null)
                return null;

            return objSubKey2;
        }

        /// <summary>
        /// Same open-or-create chain as GetAppRegistryKey, ending at
        /// HKCU\Software\Evlavel\KHLocalFrameworkLauncher.
        /// </summary>
        internal static RegistryKey GetLauncherRegistryKey()
        {
            // Fixed leaf name, unlike GetAppRegistryKey, so every assembly that calls this method
            // shares one key.
            const string sExeName = "KHLocalFrameworkLauncher";

            RegistryKey objRegKey = null;
            try
            {
                objRegKey = Registry.CurrentUser.OpenSubKey("Software", RegistryKeyPermissionCheck.ReadWriteSubTree);
            }
            catch (Exception ex1)
            {
            }
            if (objRegKey == null)
            {
                try
                {
                    // CreateSubKey also opens an existing key, so this fallback succeeds in cases
                    // where the plain open failed only because the key was absent.
                    objRegKey = Registry.CurrentUser.CreateSubKey("Software", RegistryKeyPermissionCheck.ReadWriteSubTree);
                }
                catch (Exception ex1)
                {
                    return null;
                }
            }
            if (objRegKey == null)
                return null;

            RegistryKey objSubKey = null;

            try
            {
                objSubKey = objRegKey.OpenSubKey("Evlavel", RegistryKeyPermissionCheck.ReadWriteSubTree);
            }
            catch (Exception ex2)
            {
            }
            if (objSubKey == null)
            {
                try
                {
                    objSubKey = objRegKey.CreateSubKey("Evlavel", RegistryKeyPermissionCheck.ReadWriteSubTree);
                }
                catch (Exception ex1)
                {
                    objRegKey.Dispose();
                    return null;
                }
            }
            // Same order as the other chains: the parent is released only after the child is in
            // hand or creation has failed.
            objRegKey.Dispose();
            if (objSubKey == null)
                return null;

            RegistryKey objSubKey2 = null;
            try
            {
                objSubKey2 = objSubKey.OpenSubKey(sExeName, RegistryKeyPermissionCheck.ReadWriteSubTree);
            }
            catch (Exception ex)
            {
            }
            if (objSubKey2 == null)
            {
                try
                {
                    objSubKey2 = objSubKey.CreateSubKey(sExeName, RegistryKeyPermissionCheck.ReadWriteSubTree);
                }
                catch (Exception ex1)
                {
                    objSubKey.Dispose();
                    return null;
                }
            }
            // Returns the leaf still open for read-write; the caller must dispose it.
            objSubKey.Dispose();

            if (objSubKey2 == null)
                return null;

            return objSubKey2;
        }

        /// <summary>
        /// Same open-or-create chain, ending at HKCU\Software\Evlavel\KHDesign.
        /// </summary>
        internal static RegistryKey GetDesignRegistryKey()
        {
            // Fixed leaf name; any assembly calling this method reads and writes the same key.
            string sExeName = "";
            sExeName = "KHDesign";
            RegistryKey objRegKey = null;
            try
            {
                objRegKey = Registry.CurrentUser.OpenSubKey("Software", RegistryKeyPermissionCheck.ReadWriteSubTree);
            }
            catch (Exception ex1)
            {
            }
            if (objRegKey == null)
            {
                try
                {
                    objRegKey = Registry.CurrentUser.CreateSubKey("Software", RegistryKeyPermissionCheck.ReadWriteSubTree);
                }
                catch (Exception ex1)
                {
                    return null;
                }
            }
            if (objRegKey == null)
                return null;

            RegistryKey objSubKey = null;

            try
            {
                objSubKey = objRegKey.OpenSubKey("Evlavel", RegistryKeyPermissionCheck.ReadWriteSubTree);
            }
            catch (Exception ex2)
            {
            }
            if (objSubKey == null)
            {
                try
                {
                    objSubKey = objRegKey.CreateSubKey("Evlavel", RegistryKeyPermissionCheck.ReadWriteSubTree);
                }
                catch (Exception ex1)
                {
                    objRegKey.Dispose();
                    return null;
                }
            }
            // The Software key is released here, so the leaf lookup below holds at most two
            // handles at once.
            objRegKey.Dispose();
            if (objSubKey == null)
                return null;

            RegistryKey objSubKey2 = null;
            try
            {
                objSubKey2 = objSubKey.OpenSubKey(sExeName, RegistryKeyPermissionCheck.ReadWriteSubTree);
            }
            catch (Exception ex)
            {
            }
            if (objSubKey2 == null)
            {
                try
                {
                    objSubKey2 = objSubKey.CreateSubKey(sExeName, RegistryKeyPermissionCheck.ReadWriteSubTree);
                }
                catch (Exception ex1)
                {
                    objSubKey.Dispose();
                    return null;
                }
            }
            // The leaf stays open and is returned; the intermediate key is no longer needed.
            objSubKey.Dispose();

            if (objSubKey2 == null)
                return null;

            return objSubKey2;
        }

        /// <summary>
        /// Opens or creates HKCU\Software\Microsoft\Spelling\Dictionaries, outside the Evlavel
        /// tree. Returns null if any level fails.
        /// </summary>
        internal static RegistryKey GetDictionaryRegistryKey()
        {
            string sExeName = "";
            sExeName = "KHDesign";
            RegistryKey objRegKey = null;
            try
            {
                objRegKey = Registry.CurrentUser.OpenSubKey("Software", RegistryKeyPermissionCheck.ReadWriteSubTree);
            }
            catch (Exception ex1)
            {
            }
            if (objRegKey == null)
            {
                try
                {
                    objRegKey = Registry.CurrentUser.CreateSubKey("Software", RegistryKeyPermissionCheck.ReadWriteSubTree);
                }
                catch (Exception ex1)
                {
                    return null;
                }
            }
            if (objRegKey == null)
                return null;

            RegistryKey objSubKey = null;

            try
            {
                // This chain has three levels below Software instead of two, and each is opened or
                // created in turn with the same dispose-on-failure steps.
                objSubKey = objRegKey.OpenSubKey("Microsoft", RegistryKeyPermissionCheck.ReadWriteSubTree);
            }
            catch (Exception ex2)
            {
            }
            if (objSubKey == null)
            {
                try
                {
                    objSubKey = objRegKey.CreateSubKey("Microsoft", RegistryKeyPermissionCheck.ReadWriteSubTree);
                }
                catch (Exception ex1)
                {
                    objRegKey.Dispose();
                    return null;
                }
            }
            objRegKey.Dispose();
            if (objSubKey == null)
                return null;

            RegistryKey objSubKey2 = null;
            try
            {
                // The Microsoft key is still held here and is disposed only after Spelling is
                // resolved.
                objSubKey2 = objSubKey.OpenSubKey("Spelling", RegistryKeyPermissionCheck.ReadWriteSubTree);
            }
            catch (Exception ex)
            {
            }
            if (objSubKey2 == null)
            {
                try
                {
                    objSubKey2 = objSubKey.CreateSubKey("Spelling", RegistryKeyPermissionCheck.ReadWriteSubTree);
                }
                catch (Exception ex1)
                {
                    objSubKey.Dispose();
                    return null;
                }
            }
            objSubKey.Dispose();

            if (objSubKey2 == null)
                return null;

            RegistryKey objSubKey3 = null;
            try
            {
                // Final level; by now Software and Microsoft have both been released and only
                // Spelling is open.
                objSubKey3 = objSubKey2.OpenSubKey("Dictionaries", RegistryKeyPermissionCheck.ReadWriteSubTree);
            }
            catch (Exception ex)
            {
            }
            if (objSubKey3 == null)
            {
                try
                {
                    objSubKey3 = objSubKey2.CreateSubKey("Dictionaries", RegistryKeyPermissionCheck.ReadWriteSubTree);
                }
                catch (Exception ex1)
                {
                    // Only Spelling is open when this creation fails, so disposing it leaves no
                    // handle from this method open.
                    objSubKey2.Dispose();
                    return null;
                }
            }
            objSubKey2.Dispose();

            if (objSubKey3 == null)
                return null;

            // Read-write key that the caller must dispose.
            return objSubKey3;
        }
        /// <summary>
        /// Looks for the Ghostscript Lite uninstall entry under HKEY_LOCAL_MACHINE. It tries the
        /// plain path, then the WOW6432Node path, then an explicit 64-bit view, stopping at the
        /// first key found. On the first call it fills the cached fields; every later call returns
        /// the cached flag.
        /// </summary>
        public static bool IsGhostscriptActive()
        {
            if (mbGhostScriptChecked == false)
            {
                mbGhostScriptChecked = true;
                RegistryKey objRegistryKey = null;
                try
                {
                    // Read-only open; a missing key returns null and an access error is caught,
                    // and both lead on to the next probe.
                    objRegistryKey = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Uninstall\GPL Ghostscript Lite_is1", false);
                }
                catch (Exception ex1)
                {
                    objRegistryKey = null;
                }

                if (objRegistryKey == null)//Possibly 64 bit OS
                {
                    try
                    {
                        // WOW6432Node is where the uninstall entries of 32-bit installers are
                        // stored on 64-bit Windows.
                        objRegistryKey = Registry.LocalMachine.OpenSubKey(@"Software\Wow6432node\Microsoft\Windows\CurrentVersion\Uninstall\GPL Ghostscript Lite_is1", Microsoft.Win32.RegistryKeyPermissionCheck.ReadSubTree);
                    }
                    catch (Exception ex1)
                    {
                        objRegistryKey = null;
                    }
                }

                if (objRegistryKey == null)//Possibly running in virtual mode
                {
                    try
                    {
                        // RegistryView.Registry64 bypasses WOW64 redirection, so a 32-bit process
                        // can still read entries written to the native 64-bit hive.
                        objRegistryKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                        objRegistryKey = objRegistryKey.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Uninstall\GPL Ghostscript Lite_is1", false);
                    }
                    catch (Exception ex1)
                    { }
                }

                // Finding any of the keys marks the tool active even when App Path is missing; in
                // that case the path stays empty.
                if (null != objRegistryKey)
                {
                    mbGhostScriptActive = true;
                    string sPath = objRegistryKey.GetValue("Inno Setup: App Path", "").ToString();
                    if (string.IsNullOrEmpty(sPath))
                        msGhostScriptPath = "";
                    else
                    {
                        msGhostScriptPath = sPath;
                        // Example: an App Path of "X:\gs" becomes "X:\gs\gswin32c"; no file
                        // extension is appended.
                        msGhostScriptPath += @"\gswin32c";
                    }
                    objRegistryKey.Dispose();
                    objRegistryKey = null;
                }
            }

            return mbGhostScriptActive;
        }
        /// <summary>
        /// Returns the cached executable path and runs the one-time probe if it hasn't run yet. The
        /// result is empty when no uninstall entry was found or the entry had no App Path.
        /// </summary>
        public static string GhostScriptPath()
        {
            if (IsGhostscriptActive() == false)
            {
                // Clears the cached path whenever the probe reports inactive, so callers get an
                // empty string rather than a stale value.
                msGhostScriptPath = "";
                return msGhostScriptPath;
            }

            if (string.IsNullOrEmpty(msGhostScriptPath))
                return "";

            return msGhostScriptPath;
        }

        /// <summary>
        /// Same open-or-create chain, ending at HKCU\Software\Evlavel\Skin.
        /// </summary>
        internal static RegistryKey GetEvlavelSkinRegistryKey()
        {
            // Fixed leaf name shared by every caller, like the launcher and design keys; the
            // returned key is writable and the caller must dispose it.
            string sExeName = "Skin";

            RegistryKey objRegKey = null;
            try
            {
                objRegKey = Registry.CurrentUser.OpenSubKey("Software", RegistryKeyPermissionCheck.ReadWriteSubTree);
            }
            catch (Exception ex1)
            {
            }
            if (objRegKey == null)
            {
                try
                {
                    objRegKey = Registry.CurrentUser.CreateSubKey("Software", RegistryKeyPermissionCheck.ReadWriteSubTree);
                }
                catch (Exception ex1)
                {
                    return null;
                }
            }
            if (objRegKey == null)
                return null;

            RegistryKey objSubKey = null;

            try
            {
                // Same second level as the application, launcher and design chains, so all of
                // these keys sit side by side under one parent.
                objSubKey = objRegKey.OpenSubKey("Evlavel", RegistryKeyPermissionCheck.ReadWriteSubTree);
            }
            catch (Exception ex2)
            {
            }
            if (objSubKey == null)
            {
                try
                {
                    objSubKey = objRegKey.CreateSubKey("Evlavel", RegistryKeyPermissionCheck.ReadWriteSubTree);
                }
                catch (Exception ex1)
                {
                    objRegKey.Dispose();
                    return null;
                }
            }
            objRegKey.Dispose();
            if (objSubKey == null)
                return null;

            RegistryKey objSubKey2 = null;
            try
            {
                objSubKey2 = objSubKey.OpenSubKey(sExeName, RegistryKeyPermissionCheck.ReadWriteSubTree);
            }
            catch (Exception ex)
            {
            }
            if (objSubKey2 == null)
            {
                try
                {
                    objSubKey2 = objSubKey.CreateSubKey(sExeName, RegistryKeyPermissionCheck.ReadWriteSubTree);
                }
                catch (Exception ex1)
                {
                    objSubKey.Dispose();
                    return null;
                }
            }
            // The Evlavel key is released here; only the Skin key remains open on the way out.
            objSubKey.Dispose();

            if (objSubKey2 == null)
                return null;

            return objSubKey2;
        }
    }
}
