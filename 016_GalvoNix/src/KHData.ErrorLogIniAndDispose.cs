/*
 * Gives KHData its error logging, INI-file reading and writing, disposal and lazily built
 * connection details. LogError first tries to store an exception through the spInsertErrorLog
 * procedure; if that throws, it appends a text report to a per-handler file under an
 * Evlavel\Errors folder. The INI helpers pass a 256-character buffer to GetPrivateProfileString
 * and cut the result to the returned length, taking their paths from msEvlavelConsole and
 * msEvlavelSAMIni. SAM values are also cached in moSamValues, which GetSAMValue and SetSAMValue
 * both keep current. Dispose closes and releases moConn, and the static ConnectionInfo property
 * builds its object on first use from static settings fields.
 */
using Microsoft.VisualBasic;
using System;
using static Microsoft.VisualBasic.Strings;
using static Microsoft.VisualBasic.Conversion;
using static Microsoft.VisualBasic.Interaction;
using System.IO;
using System.Data.OleDb;
using System.Data;
using System.Linq;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Reflection;


namespace GalvoNix
{

    public partial class KHData : IDisposable
    {

        /// <summary>
        /// Signature for a handler that receives two strings by value and fills server, port,
        /// database, user name, password and e-mail strings through its ref parameters.
        /// </summary>
        public delegate void AzureAuthenticationEventHandler(string sAzureMaster, string sAzureProvider, ref string sAzureServer, ref string sAzurePort, ref string sAzureDatabase, ref string sAzureUsername, ref string sAzurePassword, ref string sAzureEmailAddress);

        /// <summary>
        /// Signature for a handler that takes an e-mail address and writes its result into
        /// sAzureHandler by reference.
        /// </summary>
        public delegate void AzureHandlerEventHandler(string sAzureEmailAddress, ref string sAzureHandler);

        /// <summary>
        /// Returns "OK" when the database insert succeeds, the path of the text file written when
        /// the insert throws but the file write works, or "FAIL" when neither route works.
        /// </summary>
        private string LogError(Exception objEx, string sMethod, string sAssembly, string sVersion, string sCallingAssembly, string sCallingVersion)
        {
            string LogError = "";
            // OleDb matches parameters by position, so slots 0 to 4 must follow the order of
            // spInsertErrorLog's parameter list.
            OleDbParameter[] oParams = new OleDbParameter[5];

            try
            {
                // A null or empty handler code is sent as an empty string, so slot 0 always
                // carries a value.
                if (!string.IsNullOrEmpty(CurrentHandlerCode)) oParams[0] = new OleDbParameter("@CurrentLogOn", CurrentHandlerCode);
                else { oParams[0] = new OleDbParameter("@CurrentLogOn", ""); }
                try { oParams[1] = new OleDbParameter("@ExceptionMessage", objEx.ToString()); } catch (Exception ex) { }
                oParams[2] = new OleDbParameter("@Source", objEx.Source);
                // An explicit sMethod wins; otherwise the method that threw, as given by
                // TargetSite, is used, or an empty string when the exception has none.
                if (string.IsNullOrEmpty(sMethod))
                    if (objEx.TargetSite != null) oParams[3] = new OleDbParameter("@MethodName", objEx.TargetSite.ToString());
                    else { oParams[3] = new OleDbParameter("@MethodName", string.Empty); }
                else {
                    oParams[3] = new OleDbParameter("@MethodName", sMethod);
                }

                // Builds a labelled header in this order: caller assembly, caller version,
                // assembly, assembly version, then the exception's own stack trace; empty pieces
                // are skipped. Example: with only sAssembly "Core" and a trace T, the text is
                // "Assembly: Core\r\nT".
                string sStackTrace = string.Empty;
                if (!string.IsNullOrEmpty(sCallingAssembly))
                {
                    // The CRLF separator is added only when something precedes it, so the text
                    // never starts with a blank line.
                    if (!string.IsNullOrEmpty(sStackTrace)) sStackTrace += "\r\n";
                    sStackTrace = sStackTrace + "Called From: " + sCallingAssembly;
                }
                if (!string.IsNullOrEmpty(sCallingVersion))
                {
                    if (!string.IsNullOrEmpty(sStackTrace)) sStackTrace += "\r\n";
                    sStackTrace = sStackTrace + "Caller Version: " + sCallingVersion;
                }
                if (!string.IsNullOrEmpty(sAssembly))
                {
                    if (!string.IsNullOrEmpty(sStackTrace)) sStackTrace += "\r\n";
                    sStackTrace = sStackTrace + "Assembly: " + sAssembly;
                }
                if (!string.IsNullOrEmpty(sVersion))
                {
                    if (!string.IsNullOrEmpty(sStackTrace)) sStackTrace += "\r\n";
                    sStackTrace = sStackTrace + "Assembly Version: " + sVersion;
                }
                if (!string.IsNullOrEmpty(objEx.StackTrace))
                {
                    if (!string.IsNullOrEmpty(sStackTrace)) sStackTrace += "\r\n";
                    sStackTrace += objEx.StackTrace;
                }
                oParams[4] = new OleDbParameter("@StackTrace", sStackTrace);

                // Any exception while building the parameters or running spInsertErrorLog sends
                // control to the file fallback in the catch below.
                ExecuteNonQuery("spInsertErrorLog", oParams, true);

                LogError = "OK";
            }
            catch (Exception ex)
            {
                string sFolderPath;
                try
                {
                    // The log folder is first placed under the roaming ApplicationData folder as
                    // Evlavel\Errors\, and each level is created if missing.
                    sFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                    // Right(…, 1) is the last character; a backslash is appended only when
                    // missing, so the folder name joins cleanly.
                    if (Right(sFolderPath, 1) != "\\") sFolderPath = sFolderPath + "\\";
                    sFolderPath = sFolderPath + "Evlavel";
                    if (!Directory.Exists(sFolderPath)) Directory.CreateDirectory(sFolderPath);
                    sFolderPath = sFolderPath + "\\Errors";
                    if (!Directory.Exists(sFolderPath)) Directory.CreateDirectory(sFolderPath);
                    sFolderPath = sFolderPath + "\\";
                }
                catch (Exception ex2)
                {
                    // An empty path marks that the ApplicationData route failed, which selects the
                    // temp-folder route below.
                    sFolderPath = "";
                }
                if (sFolderPath == "") {
                    try
                    {
                        // Same Evlavel\Errors layout as above, rooted at the user's temp folder
                        // instead.
                        sFolderPath = System.IO.Path.GetTempPath();
                        if (Right(sFolderPath, 1) != "\\") sFolderPath += "\\";
                        sFolderPath += "Evlavel";
                        if (!Directory.Exists(sFolderPath)) Directory.CreateDirectory(sFolderPath);
                        sFolderPath = sFolderPath + "\\Errors";
                        if (!Directory.Exists(sFolderPath)) Directory.CreateDirectory(sFolderPath);
                        sFolderPath += "\\";
                    }
                    catch (Exception exce)
                    {
                        sFolderPath = "";
                        // When neither folder is usable, the full exception text is shown in a
                        // message box and "FAIL" is returned without writing anything.
                        MsgBox("Unable to log error\r\n\r\n" + objEx.ToString());
                        LogError = "FAIL";
                        return LogError;
                    }
                }
                // One file per handler code, so code "H1" gives LOGHandlerH1.txt and no code gives
                // LOGHandler.txt; records from the same handler accumulate in one file.
                string sErrorPath = sFolderPath + "LOGHandler" + (CurrentHandlerCode ?? "").ToString() + ".txt";
                try
                {
                    // The file is created and its handle closed first; the StreamWriter then opens
                    // it in append mode, so earlier records are kept.
                    if (File.Exists(sErrorPath) == false)
                        File.Create(sErrorPath).Close();
                    using (StreamWriter writer = new StreamWriter(sErrorPath, true))
                    {
                        // Each record is set off by blank lines and lists time, user id, message,
                        // source, target site and stack trace under dashed headings; a null Source
                        // or TargetSite prints as an empty line.
                        writer.WriteLine("");
                        writer.WriteLine("");
                        writer.WriteLine("This is the current Error Logged Time : ");
                        writer.WriteLine("---------------------------------------------");
                        writer.WriteLine(DateTime.Now);
                        writer.WriteLine();
                        writer.WriteLine();
                        writer.WriteLine("This is the current Logged UserID : ");
                        writer.WriteLine("-------------------------------------------");
                        writer.WriteLine(intUserId.ToString());
                        writer.WriteLine();
                        writer.WriteLine();
                        writer.WriteLine("This is the current Error Message : ");
                        writer.WriteLine("--------------------------------------------");
                        writer.Write(objEx.Message.ToString());
                        writer.WriteLine();
                        writer.WriteLine();
                        writer.WriteLine("This is the current Source Error Log : ");
                        writer.WriteLine("-------------------------------------------");
                        writer.WriteLine(objEx.Source?.ToString());
                        writer.WriteLine();
                        writer.WriteLine();
                        writer.WriteLine("This is the current TargetSite Error Log : ");
                        writer.WriteLine("-----------------------------------------------");
                        writer.WriteLine(objEx.TargetSite?.ToString());
                        writer.WriteLine();
                        writer.WriteLine();
                        writer.WriteLine("This is the current StackTrace Error Log : ");
                        writer.WriteLine("-----------------------------------------------");
                        writer.Write(objEx.StackTrace?.ToString());
                    }
                }
                catch (Exception exc)
                {
                    // A failure to write the file is reported only through the "FAIL" return
                    // value.
                    LogError = "FAIL";
                    return LogError;
                }
                // A successful fallback returns the file path rather than "OK", which lets callers
                // tell the two routes apart.
                LogError = sErrorPath;
            }

            return LogError;
        }

        /// <summary>
        /// Reads one key from the INI file named by msEvlavelConsole and returns "" when no path is
        /// set or the key is absent. Unlike GetSAMValue, it reads the file on every call.
        /// </summary>
        public string GetConsoleValue(string sSection, string sValue)
        {
            if (string.IsNullOrEmpty(msEvlavelConsole))
                return "";
            if ((msEvlavelConsole == "") | (msEvlavelConsole == null)) return "";
            // GetPrivateProfileString fills this fixed buffer and returns the number of characters
            // copied, not counting the terminator. A 256-character buffer holds at most 255, so
            // longer values come back cut short.
            string lpReturnedString = Space(256);
            int nSize = 256;
            string lpDefault = "";
            int intLen;
            intLen = GetPrivateProfileString(ref sSection, ref sValue, ref lpDefault, ref lpReturnedString, nSize, ref msEvlavelConsole);
            // Left drops the unused space padding; for example, a stored "abc" returns 3 and
            // yields "abc". The empty default means a missing key returns 0 and so yields "".
            lpReturnedString = Left(lpReturnedString, intLen);
            if (string.IsNullOrEmpty(lpReturnedString))
                lpReturnedString = "";
            return lpReturnedString;
        }

        /// <summary>
        /// Writes one key to the console INI file, creating an empty file first when none exists,
        /// and returns the API's boolean result; returns false when no path is set.
        /// </summary>
        public bool SetConsoleValue(string sSection, string sValue, string sContent)
        {
            if (string.IsNullOrEmpty(msEvlavelConsole))
                return false;
            if ((msEvlavelConsole == "") | (msEvlavelConsole == null)) return false;
            if (!File.Exists(msEvlavelConsole)) File.WriteAllText(msEvlavelConsole, "");
            bool bRet;
            bRet = WritePrivateProfileString(ref sSection, ref sValue, ref sContent, ref msEvlavelConsole);
            return bRet;
        }

        /// <summary>
        /// Returns a section/key value from the SAM INI file and serves repeat requests for the
        /// same pair from moSamValues.
        /// </summary>
        public string GetSAMValue(string sSection, string sValue)
        {
            // lpReturnedString (String): buffer for the returned string 
            // nSize (Long): maximum number of bytes to read from file 
            // lpFileName (String): name/path of the INI file 

            // This statement will set the Value to the requested text 
            // a string buffer is declared and the Value is retrieved from the 
            // ini file. 

            if (moSamValues == null) moSamValues = new Dictionary<string, string>();

            // A null section or key becomes an empty string, so the Trim calls below cannot throw.
            if (string.IsNullOrEmpty(sSection)) sSection = string.Empty;
            if (string.IsNullOrEmpty(sValue)) sValue = string.Empty;

            string sKey;
            // The cache key joins the trimmed section and key with an underscore; for example,
            // section " Main " and key "Port" give "Main_Port".
            sKey = sSection.Trim() + "_" + sValue.Trim();
            if (moSamValues.ContainsKey(sKey)) return moSamValues[sKey];

            if (string.IsNullOrEmpty(msEvlavelSAMIni))
                return "";
            if ((msEvlavelSAMIni == "") | (msEvlavelSAMIni == null)) return "";
            string lpReturnedString = Space(256);
            int nSize = 256;
            string lpDefault = "";
            int intLen;
            intLen = GetPrivateProfileString(ref sSection, ref sValue, ref lpDefault, ref lpReturnedString, nSize, ref msEvlavelSAMIni);
            lpReturnedString = Left(lpReturnedString, intLen);
            if (string.IsNullOrEmpty(lpReturnedString))
                lpReturnedString = "";

            // Empty results are cached too, so a key missing from the file keeps returning ""
            // until SetSAMValue stores a value for it.
            moSamValues.Add(sKey, lpReturnedString);

            return lpReturnedString;
        }

        /// <summary>
        /// The cache is updated before the file write and regardless of its result, so later
        /// GetSAMValue calls return sContent from memory.
        /// </summary>
        public bool SetSAMValue(string sSection, string sValue, string sContent)
        {
            if (string.IsNullOrEmpty(msEvlavelSAMIni))
                return false;
            if ((msEvlavelSAMIni == "") | (msEvlavelSAMIni == null)) return false;
            if (!File.Exists(msEvlavelSAMIni)) File.WriteAllText(msEvlavelSAMIni, "");

            if (moSamValues == null) moSamValues = new Dictionary<string, string>();

            if (string.IsNullOrEmpty(sSection)) sSection = string.Empty;
            if (string.IsNullOrEmpty(sValue)) sValue = string.Empty;

            string sKey;
            sKey = sSection.Trim() + "_" + sValue.Trim();
            if (moSamValues.ContainsKey(sKey))
            {
                moSamValues[sKey] = sContent;
            }
            else
            {
                moSamValues.Add(sKey, sContent);
            }

            bool srv;
            srv = WritePrivateProfileString(ref sSection, ref sValue, ref sContent, ref msEvlavelSAMIni);

            return srv;
        }

        /// <summary>
        /// Chooses how GetINIValue and SetINIValue resolve the name: relative to the SAM INI's
        /// folder, relative to the console INI's folder, or taken as a full path unchanged.
        /// </summary>
        public enum INIFileLocations
        {
            ExePath = 0,
            ConsolePath = 1,
            AbsolutePath = 2
        }

        /// <summary>
        /// Result codes of SetINIValue; only Success means the write completed, and each other
        /// value names the step that stopped it.
        /// </summary>
        public enum SetIniErrors
        {
            Success = 0,
            SAMIniNotSet = 1,
            CannotDetermineIniFileOnSAMPath = 2,
            ConsoleIniNotSet = 3,
            CannotDetermineIniFileOnConsolePath = 4,
            IniFileDoesNotExist = 5,
            CannotDetermineIniFileExistence = 6,
            WriteFailureFalse = 7,
            WriteFailureCatch = 8
        }

        /// <summary>
        /// Resolves IniFile according to Where, then reads one key through the same 256-character
        /// buffer pattern as GetConsoleValue, returning "" when the file is missing.
        /// </summary>
        public string GetINIValue(INIFileLocations Where, string IniFile, string sSection, string sValue)
        {
            switch (Where)
            {
                case INIFileLocations.ExePath:
                    {
                        if (string.IsNullOrEmpty(msEvlavelSAMIni))
                            return "";
                        // Errors while resolving the name are swallowed and the unresolved name is
                        // used; with a null name, File.Exists returns false and the method returns
                        // "".
                        try
                        {
                            // ".ini" is appended only when the name contains it nowhere, ignoring
                            // case. The name is then prefixed with the SAM path up to its last
                            // backslash; for example, C:\App\sam.ini and "extra" give
                            // C:\App\extra.ini.
                            if (IniFile.IndexOf(".ini", StringComparison.CurrentCultureIgnoreCase) < 0) IniFile = IniFile + ".ini";
                            // If the SAM path has no backslash, LastIndexOf gives -1, the prefix
                            // is empty, and the name stays unchanged.
                            IniFile = msEvlavelSAMIni.Substring(0, msEvlavelSAMIni.LastIndexOf("\\") + 1) + IniFile;
                        }
                        catch (Exception exc)
                        {
                        }

                        break;
                    }

                case INIFileLocations.ConsolePath:
                    {
                        if (string.IsNullOrEmpty(msEvlavelConsole))
                            return "";
                        if (IniFile.IndexOf(".ini", StringComparison.CurrentCultureIgnoreCase) < 0) IniFile = IniFile + ".ini";
                        IniFile = msEvlavelConsole.Substring(0, msEvlavelConsole.LastIndexOf("\\") + 1) + IniFile;
                        break;
                    }
            }

            try
            {
                // A file that does not exist yields "" before the API is called, as does an
                // exception from the existence check.
                if (File.Exists(IniFile) == false) return "";
            }
            catch (Exception exc)
            {
                return "";
            }
            string lpReturnedString = Space(256);
            int nSize = 256;
            string lpDefault = "";
            int intLen;
            intLen = GetPrivateProfileString(ref sSection, ref sValue, ref lpDefault, ref lpReturnedString, nSize, ref IniFile);
            lpReturnedString = Left(lpReturnedString, intLen);
            if (string.IsNullOrEmpty(lpReturnedString))
                lpReturnedString = "";
            return lpReturnedString;
        }

        /// <summary>
        /// Resolves the path as GetINIValue does, creates the file if needed, confirms it exists,
        /// then writes, reporting the first failing step as a SetIniErrors code instead of
        /// throwing.
        /// </summary>
        public SetIniErrors SetINIValue(INIFileLocations Where, string IniFile, string sSection, string sValue, string sContent)
        {
            switch (Where)
            {
                case INIFileLocations.ExePath:
                    {
                        if (string.IsNullOrEmpty(msEvlavelSAMIni))
                            return SetIniErrors.SAMIniNotSet;
                        try
                        {
                            if (IniFile.IndexOf(".ini", StringComparison.CurrentCultureIgnoreCase) < 0) IniFile = IniFile + ".ini";
                            IniFile = msEvlavelSAMIni.Substring(0, msEvlavelSAMIni.LastIndexOf("\\") + 1) + IniFile;
                        }
                        catch (Exception exc)
                        {
                            return SetIniErrors.CannotDetermineIniFileOnSAMPath;
                        }

                        break;
                    }

                case INIFileLocations.ConsolePath:
                    {
                        if (string.IsNullOrEmpty(msEvlavelConsole))
                            return SetIniErrors.ConsoleIniNotSet;
                        try
                        {
                            if (IniFile.IndexOf(".ini", StringComparison.CurrentCultureIgnoreCase) < 0) IniFile = IniFile + ".ini";
                            IniFile = msEvlavelConsole.Substring(0, msEvlavelConsole.LastIndexOf("\\") + 1) + IniFile;
                        }
                        catch (Exception exc)
                        {
                            return SetIniErrors.CannotDetermineIniFileOnConsolePath;
                        }

                        break;
                    }
            }

            try
            {
                // Because an empty file is created first, a missing file is not an error in
                // itself; IniFileDoesNotExist is returned only if the file is still absent after
                // the create.
                if (File.Exists(IniFile) == false) File.WriteAllText(IniFile, "");
            }
            catch(Exception exc)
            {
                return SetIniErrors.CannotDetermineIniFileExistence;
            }
            try
            {
                if (File.Exists(IniFile) == false)
                    return SetIniErrors.IniFileDoesNotExist;
            }
            catch (Exception exc)
            {
                return SetIniErrors.CannotDetermineIniFileExistence;
            }
            try
            {
                // The API's boolean result chooses between Success and WriteFailureFalse; an
                // exception maps to WriteFailureCatch.
                if (WritePrivateProfileString(ref sSection, ref sValue, ref sContent, ref IniFile))
                {
                    return SetIniErrors.Success;
                } else
                {
                    return SetIniErrors.WriteFailureFalse;
                }
            }
            catch (Exception exc)
            {
                return SetIniErrors.WriteFailureCatch;
            }
        }

        /// <summary>
        /// Joins parameter values with ", " for display and returns an empty string for a null or
        /// empty array. Example: values 5, DBNull and "x" give "5, null, x".
        /// </summary>
        private object ListParameters(OleDbParameter[] parameters)
        {
            if (parameters == null)
                return string.Empty;

            try
            {
                if (parameters.Count() == 0) return string.Empty;
            }
            catch (Exception ex) { return string.Empty; }

            var sList = string.Empty;
            try
            {
                foreach (var parameter in parameters)
                {
                    if (!string.IsNullOrEmpty(sList)) sList += ", ";

                    try
                    {
                        // A null parameter, a null value or DBNull all print as "null", and an
                        // exception while reading a value prints "unknown" for that entry alone.
                        if (parameter == null) sList += "null";
                        else
                        {
                            try
                            {
                                if (parameter.Value == null) sList += "null";
                                else if (Information.IsDBNull(parameter.Value)) sList += "null";
                                else
                                    sList += parameter.Value.ToString();
                            }
                            catch (Exception ex) { sList += "unknown"; }
                        }
                    }
                    catch (Exception ex) { sList += "unknown"; }
                }
            }
            catch (Exception ex)
            {
                // An exception from the loop itself keeps what was built so far and appends "etc".
                sList += "etc";
            }
            return sList;
        }

        // IDisposable
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    if (this.moConn != null)
                    {
                        try
                        {
                            this.moConn.Close();
                        }
                        catch (Exception ex) { }
                        try
                        {
                            this.moConn.Dispose();
                        }
                        catch (Exception ex) { }
                        this.moConn = null;
                    }
                }
            }
            this.disposedValue = true;
        }
        #region " IDisposable Support "
        public void Dispose()
        {
            // Do not change this code.  Put cleanup code in Dispose(ByVal disposing As Boolean) above.
            Dispose(true);
            // Tells the runtime that no finalizer work remains for this instance.
            GC.SuppressFinalize(this);
        }
        #endregion

        /// <summary>
        /// Numbering starts at 1, so no named member has the value 0 that a default KHErrorCodes
        /// holds.
        /// </summary>
        enum KHErrorCodes
        {
            NoSamOnExePath = 1,
            NoSamOnConsoleExePath = 2,
            NoConsole = 3,
            NoConnectionInfo = 4,
            UnableToBuildConnectionString = 5,
            ConnectionFailure = 6,
            DataError = 7,
            CommandFailure = 8
        }

        /// <summary>
        /// Creates the shared static object on first read and keeps it. Each field is the matching
        /// settings field passed through KDEncryption.Encrypt with a field-specific label and the
        /// current date as yyyyMMdd. Later reads return the cached values even if the settings
        /// fields or the date have changed.
        /// </summary>
        public static ConnectionInfo ConnectionInfo
        {
            get
            {
                if (moConnectionInfo == null)
                {
                    moConnectionInfo = new ConnectionInfo();
                    moConnectionInfo.DBType = KDEncryption.Encrypt(msDBType, "DTValue", Format(DateTime.Now, "yyyyMMdd"));
                    // Server, port and database come from the Azure settings only when the type is
                    // exactly "AzureSQL"; any other value uses the Evlavel settings.
                    switch (msDBType)
                    {
                        case "AzureSQL":
                            {
                                moConnectionInfo.Server = KDEncryption.Encrypt(msAzureServer, "WhereToFindIt", Format(DateTime.Now, "yyyyMMdd"));
                                moConnectionInfo.Port = KDEncryption.Encrypt(msAzurePort, "WhatToPutItThrough", Format(DateTime.Now, "yyyyMMdd"));
                                moConnectionInfo.Database = KDEncryption.Encrypt(msAzureDBName, "WhatWeCallIt", Format(DateTime.Now, "yyyyMMdd"));
                                break;
                            }

                        default:
                            {
                                moConnectionInfo.Server = KDEncryption.Encrypt(msEvlavelServer, "WhereToFindIt", Format(DateTime.Now, "yyyyMMdd"));
                                moConnectionInfo.Port = KDEncryption.Encrypt(msEvlavelPort, "WhatToPutItThrough", Format(DateTime.Now, "yyyyMMdd"));
                                moConnectionInfo.Database = KDEncryption.Encrypt(msGalvoNixbase, "WhatWeCallIt", Format(DateTime.Now, "yyyyMMdd"));
                                break;
                            }
                    }
                }
                // ConnectionString is checked on every read, so an empty one is filled from
                // msConnectionString at that point; once set, it stays.
                if (string.IsNullOrEmpty(moConnectionInfo.ConnectionString)) moConnectionInfo.ConnectionString = KDEncryption.Encrypt(msConnectionString, "AllTogetherNow", Format(DateTime.Now, "yyyyMMdd"));
                return moConnectionInfo;
            }
        }
    }
}
