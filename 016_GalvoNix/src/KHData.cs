/*
 * Finds the local console.ini and installation folder that hold this data class's settings, keeps
 * its connection settings, and records an error code and message for the last action. The server,
 * database, port, connection string and console path live in static fields, so every instance
 * shares them. The logon, handler code and error state belong to each instance. EvlavelExePath
 * falls back on EvlavelConsole, and CurrentLogon reads the console path that those two find. The
 * search methods set a descriptive error before each risky step and clear it only on success, so
 * KHErrorCode and KHError report the step that last failed.
 */
using GalvoNix;
using Microsoft.VisualBasic.CompilerServices;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.VisualBasic;
using System;
using System.Windows.Forms;

namespace GalvoNix
{
    public partial class KHData : IDisposable
    {


        #region "Declarations"

        /// <summary>
        /// Static, so every instance reports the same server; EvlavelServer maps null to "".
        /// </summary>
        private static string msEvlavelServer;

        private static string msGalvoNixbase;

        private static string msEvlavelPort;

        private static string msDocumentNamingMethod;

        private string msApplicationName;

        private string msActiveLogon;

        private string msIsolationLevel;

        private System.Data.IsolationLevel moIsolationLevel;

        private int mnCommandTimeout;

        /// <summary>
        /// Holds the code exactly as last assigned, before any quoting for SQL; the getter maps
        /// null to "".
        /// </summary>
        private string msCurrentHandlerCode;

        private bool mbWindowsLogon;

        private string msEvlavelUser;

        private string msEvlavelPassword;

        /// <summary>
        /// Error message for the last action: SetKHError replaces it, ClearKHError empties it, and
        /// the search methods append exception text to it.
        /// </summary>
        private string msError;

        private int mnErrorCode;

        /// <summary>
        /// Null until a connection is created; ConnectionIsOpen treats null as closed.
        /// </summary>
        private OleDbConnection moConn;

        private int mnTableRowIndex;

        /// <summary>
        /// ClearKHError replaces this with a new empty list instead of emptying it, so a caller
        /// holding the old list keeps its old contents.
        /// </summary>
        private List<Exception> moExceptionList;

        private string strPageUrl;

        private string strInnerException;

        private string strStackTrace;

        private int intUserId;

        private static Dictionary<string, string> moSamValues;

        /// <summary>
        /// Holds the full path of a console.ini file, not a folder, because EvlavelConsole returns
        /// an entry from Directory.GetFiles. CurrentLogon and EvlavelExePath pass it as the ini
        /// file to read.
        /// </summary>
        private static string msEvlavelConsole = string.Empty;

        /// <summary>
        /// When non-empty, EvlavelExePath returns it as it is, without checking that sam.ini is
        /// still there.
        /// </summary>
        private static string msExePath = string.Empty;

        private static string msEvlavelSAMIni = string.Empty;

        /// <summary>
        /// Static, so ApplicationName called on any instance changes the string that every instance
        /// sees.
        /// </summary>
        private static string msConnectionString = null;

        private static string msProvider = null;

        private static string msDBType = string.Empty;

        private static string msAzureServer = string.Empty;

        private static string msAzurePort = string.Empty;

        private static string msAzureDBName = string.Empty;

        private static string msAzureDBUserName = string.Empty;

        private static string msAzureDBUserPwd = string.Empty;

        private static string msAzureHandler = string.Empty;

        private static string msAzureEmailAddress = string.Empty;

        private static string msAzureError = string.Empty;

        private static string msAzureIP = string.Empty;

        private static ConnectionInfo moConnectionInfo = null;

        private static string msAzureMaster = null;
        #endregion
        #region "Dll Imports"
        // Used for sam.ini methods: managed GetPrivateProfileString / WritePrivateProfileString in KHData.ConnectionAndIniFile.cs.

        #endregion

        #region "Azure Handler"
        public static event AzureAuthenticationEventHandler AzureAuthentication;

        public static event AzureHandlerEventHandler AzureHandler;

        public static string AzureHandlerCode
        {
            get { return msAzureHandler; }
        }

        public static string AzureEmailAddress
        {
            get { return msAzureEmailAddress; }
        }
        #endregion

        #region "Properties"

        public string Evlavel
        {
            // Each read passes the stored user value through KDEncryption.Encrypt; nothing is
            // cached, and the getter never returns the stored value itself.
            get { return KDEncryption.Encrypt(msEvlavelUser) ; }
        }

        public string TDF
        {
            // Works like Evlavel, but for the stored password field.
            get { return KDEncryption.Encrypt(msEvlavelPassword); }
        }

        public string CurrentHandlerCode
        {
            get
            {
                if (string.IsNullOrEmpty(msCurrentHandlerCode)) return "";
                else return msCurrentHandlerCode;
            }

            set
            {
                // The field is stored before any SQL is built, so the getter reports the new value
                // even if the statement below fails.
                msCurrentHandlerCode = value;

                var sCS = "";
                // Single quotes are doubled for the SQL literal: the value AB'C becomes 'AB''C'.
                // The string is converted to BINARY(128), which pads or truncates it to 128 bytes,
                // and is then set as the session's CONTEXT_INFO.
                if (!string.IsNullOrEmpty(value))
                    sCS = "DECLARE @HandlerBin BINARY(128)" + "\r\n" + "SET @HandlerBin = CONVERT(BINARY(128), '" + value.Replace("'", "''") + "')" + "\r\n" + "SET CONTEXT_INFO @HandlerBin";

                // An empty or null value sends no statement, so the context info from any earlier
                // assignment stays on the session.
                if (!string.IsNullOrEmpty(sCS))
                    ExecuteStatement(sCS, true);
            }
        }

        #endregion
        #region Constructor / Destructor

        /// <summary>
        /// Chains to the two-bool constructor with true and false.
        /// </summary>
        public KHData() : this(true, false)
        {
        }

        public static string GetDataValue(string sValueName, string sData)
        {
            string sRetVal = string.Empty;

            try
            {
                // The third argument is the local date as eight digits (year, month, day), so the
                // result depends on the day of the call. Any exception is caught and "" is
                // returned. Setting and then clearing the project error leaves the Visual Basic
                // Err state empty.
                sRetVal = KDEncryption.Decrypt(sData, sValueName, Strings.Format(DateTime.Now, "yyyyMMdd"));
            }
            catch (Exception exc)
            {
                ProjectData.SetProjectError(exc);
                ProjectData.ClearProjectError();
            }

            return sRetVal;
        }
        #endregion
        #region "Changing Application Name"
        public void ApplicationName(string sName)
        {
            // Any open connection is closed before the string changes.
            CloseConnection();

            // Null is folded to "" so the single compare below handles both null and empty, and
            // the string is fetched only when nothing is cached yet. With none to be had (the error
            // is set) the name is not added, so no connection is built from the name alone.
            if (string.IsNullOrEmpty(msConnectionString))
                msConnectionString = "";
            if (Operators.CompareString(msConnectionString, "", false) == 0 && Operators.CompareString(GetEvlavelConnectionString(), "", false) == 0)
                return;

            string s;

            try
            {
                int n;
                // Example: for "Provider=X;Data Source=Y;Application Name=Old;", n points at the
                // ';' before "Application". Substring(0, n + 1) keeps "Provider=X;Data Source=Y;",
                // and the old name is dropped.
                n = msConnectionString.LastIndexOf(";Application Name=");
                // With no existing name, LastIndexOf gives -1, the whole string is kept, and the
                // new name is appended after it.
                if (n > 0)
                    s = msConnectionString.Substring(0, n + 1);
                else
                {
                    s = msConnectionString;
                }
            }
            catch (Exception exc)
            {
                // If the substring step throws, the whole cached string is kept unchanged.
                ProjectData.SetProjectError(exc);
                s = msConnectionString;
                ProjectData.ClearProjectError();
            }

            // Continuing the example with sName "New", the result is "Provider=X;Data
            // Source=Y;Application Name=New;", which always ends in ';'.
            s = s + "Application Name=" + sName + ";";
            msConnectionString = s;
        }

        #endregion
        #region "Error Handling"

        /// <summary>
        /// Provides the error code resulting from the last action.
        /// </summary>
        public int KHErrorCode()
        {
            return mnErrorCode;
        }

        /// <summary>
        /// Provides a description of the error resulting from the last action.
        /// </summary>
        public string KHError()
        {
            if (string.IsNullOrEmpty(msError))
                return "";
            else
                return msError;
        }

        private void ClearKHError()
        {

            // Resets all three parts of the error state together, so KHErrorCode returns 0 and
            // KHError returns "" until the next failure.
            moExceptionList = new List<Exception>();
            mnErrorCode = 0;
            msError = "";
        }

        private void SetKHError(KHErrorCodes nCode, string sDesc)
        {

            // These fallback values are assigned first, so if the assignments below throw, the
            // state still shows a failure instead of the previous error.
            mnErrorCode = -1;
            msError = "Cannot set error information";

            try
            {

                if (string.IsNullOrEmpty(sDesc))
                    msError = "";
                else
                {
                    msError = sDesc;
                }

                // The enum member's numeric value becomes the code that KHErrorCode returns.
                mnErrorCode = ((int)nCode);
            }
            catch (Exception exc)
            {
                ProjectData.SetProjectError(exc);

                ProjectData.ClearProjectError();
            }
        }
        #endregion
        #region "Connection Handling"

        /// <summary>
        /// Indicates if a valid open connection exists.
        /// </summary>
        public bool ConnectionIsOpen()
        {
            // A null connection, or any state other than exactly Open, gives false.
            if (moConn == null)
                return false;
            else
            {
                if (moConn.State == ConnectionState.Open)
                    return true;
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Provides a description of the method that OLEDB will use to connect.
        /// </summary>
        public string EvlavelProvider()
        {
            // Unlike the getters below, this one does not call ClearKHError, so reading it leaves
            // the error state as it was.
            if (string.IsNullOrEmpty(msProvider))
                return "";
            else
                return msProvider;
        }

        /// <summary>
        /// Provides the address of the Evlavel Server that will be used.
        /// </summary>
        public string EvlavelServer()
        {
            // Reading this getter also wipes any error left by the previous call, so read KHError
            // first when both are needed.
            ClearKHError();

            if (string.IsNullOrEmpty(msEvlavelServer))
                return "";
            else
                return msEvlavelServer;
        }

        /// <summary>
        /// Provides the name of the Evlavel Database that will be used.
        /// </summary>
        public string GalvoNixbase()
        {
            ClearKHError();

            if (string.IsNullOrEmpty(msGalvoNixbase))
                return "";
            else
                return msGalvoNixbase;
        }

        /// <summary>
        /// Provides the port connection to be used.
        /// </summary>
        public string EvlavelPort()
        {
            ClearKHError();

            if (string.IsNullOrEmpty(msEvlavelPort))
                return "";
            else
                return msEvlavelPort;
        }
        /// <summary>
        /// Provides the Document Naming Method for the database.
        /// </summary>
        public string DocumentNamingMethod()
        {
            ClearKHError();

            if (string.IsNullOrEmpty(msDocumentNamingMethod))
                return "";
            else
                return msDocumentNamingMethod;
        }
        /// <summary>
        /// Sets and provides the active user for database operations.
        /// </summary>
        public string ActiveLogon
        {
            set
            {
                msActiveLogon = value;
            }
            get
            {
                return msActiveLogon;
            }
        }

        /// <summary>
        /// Provides the Evlavel user active on the local machine.
        /// </summary>
        public string CurrentLogon()
        {
            // A null or empty console path gives "" without reading any file.
            if (string.IsNullOrEmpty(msEvlavelConsole))
                return "";
            else
            {
                // The console path is only read here and never looked up. If EvlavelConsole or
                // EvlavelExePath has not filled it yet, the result is "".
                if (Operators.CompareString(msEvlavelConsole, "", false) == 0)
                    return "";
                else
                {
                    string Data;
                    int FieldLength;
                    int ReturnedLength;
                    var argsection = "console";
                    var argkey = "CurrentLogon";

                    var argvalue = "";
                    // The buffer is 256 spaces, and FieldLength passes that size along with it;
                    // the returned length says how many characters were filled.
                    Data = Strings.Space(256);
                    FieldLength = 256;

                    ReturnedLength = GetPrivateProfileString(ref argsection, ref argkey, ref argvalue, ref Data, FieldLength, ref msEvlavelConsole);


                    // Only the returned characters are kept, so a missing key, with length 0,
                    // gives "".
                    Data = Strings.Left(Data, ReturnedLength);
                    if (string.IsNullOrEmpty(Data))
                        Data = "";
                    return Data;
                }
            }
        }

        /// <summary>
        /// Provides the location in which the Evlavel programs are installed on the local machine.
        /// </summary>
        public string EvlavelExePath()
        {
            ClearKHError();

            string returnExePath;
            // Cached path from msExePath; since ClearKHError ran above, the error stays clear when
            // it is used.
            if (string.IsNullOrEmpty(msExePath))
                returnExePath = "";
            else
            {
                returnExePath = msExePath;
            }

            if (Operators.CompareString(returnExePath, "", false) != 0)
                return returnExePath;

            // This error is set before the search starts, so it stays when no other step replaces
            // it and nothing is found.
            SetKHError(KHErrorCodes.NoSamOnExePath, "Failed to retrieve sam.ini from Exe Path");
            returnExePath = "";

            if (Operators.CompareString(returnExePath, "", false) == 0)
            {
                try
                {
                    string sStartUpPath;
                    // First fallback: the folder the running application started from counts only
                    // if it holds sam.ini.
                    sStartUpPath = Application.StartupPath;
                    if (string.IsNullOrEmpty(sStartUpPath))
                        sStartUpPath = "";
                    if (Operators.CompareString(sStartUpPath, "", false) != 0)
                    {
                        var argPath = sStartUpPath;
                        // A trailing backslash is added only for the file test, so "C:\App" is
                        // tested as "C:\App\sam.ini". The path returned is sStartUpPath without
                        // that backslash.
                        if (Operators.CompareString(Strings.Right(argPath, 1), "\\", false) != 0)
                            argPath += "\\";
                        if (File.Exists(argPath + "sam.ini"))
                            returnExePath = sStartUpPath;
                    }
                }
                catch (Exception exc)
                {
                    ProjectData.SetProjectError(exc);
                    Exception ex = exc;
                    // The exception text is appended to the current message, and the search goes
                    // on to the console fallback instead of returning.
                    msError = msError + "\r\n" + ex.ToString() + " - " + ex.Message;
                    ProjectData.ClearProjectError();
                }
            }

            if (Operators.CompareString(returnExePath, "", false) == 0)
            {

                string sStartUpPath;
                int ReturnedLength;
                string Data;
                int FieldLength;
                try
                {
                    // EvlavelConsole starts with ClearKHError and ends by either clearing the
                    // error or setting NoConsole, so the NoSamOnExePath message is replaced here.
                    // If no console is found, the NoConsole message is the one left. The path
                    // found is stored, so CurrentLogon and later calls reuse it.
                    if (string.IsNullOrEmpty(msEvlavelConsole))
                        msEvlavelConsole = EvlavelConsole();
                    if (!string.IsNullOrEmpty(msEvlavelConsole))
                    {
                        // This error is set only once a console file exists, and it stays if the
                        // ExePath key is empty or its folder has no sam.ini.
                        SetKHError(KHErrorCodes.NoSamOnConsoleExePath, "Failed to retrieve sam.ini from Console Exe Path");
                        Data = Strings.Space(256);
                        FieldLength = 256;


                        string argsection = "console";
                        string argkey = "ExePath";

                        string argvalue = "";
                        // Reads the ExePath key of the console section; the length returned trims
                        // the buffer as in CurrentLogon.
                        ReturnedLength = GetPrivateProfileString(ref argsection, ref argkey, ref argvalue, ref Data, FieldLength, ref msEvlavelConsole);

                        Data = Strings.Left(Data, ReturnedLength);
                        if (string.IsNullOrEmpty(Data))
                            Data = "";
                        if (Operators.CompareString(Data, "", false) != 0)
                        {
                            sStartUpPath = Data;
                            if (Operators.CompareString(Strings.Right(sStartUpPath, 1), "\\", false) != 0)
                                sStartUpPath += "\\";
                            // The value is returned as read from the file, without the backslash
                            // added for this test.
                            if (File.Exists(sStartUpPath + "sam.ini"))
                                returnExePath = Data;
                        }
                    }
                }
                catch (Exception exc)
                {
                    ProjectData.SetProjectError(exc);
                    Exception ex = exc;
                    msError = msError + "\r\n" + ex.ToString() + " - " + ex.Message;
                    ProjectData.ClearProjectError();
                }
            }

            // On success the error is cleared; on failure the last error set, plus any exception
            // text, remains. The path found is not written to msExePath, so the next call searches
            // again.
            if (Operators.CompareString(returnExePath, "", false) != 0)
                ClearKHError();

            return returnExePath;
        }

        /// <summary>
        /// Provides the path of the Evlavel Console Data on the local machine.
        /// </summary>
        public string EvlavelConsole()
        {
            // The error is cleared first, so a cached path returns with no error set.
            ClearKHError();

            // The search order is the cached path, then LocalAppData\VirtualStore\Windows, then
            // UserProfile\Windows, then the Windows folder, then Roaming AppData\Evlavel, then
            // LocalAppData\Microsoft\Windows. The first console.ini found wins.
            string returnConsole = default;
            string sSearchPath;
            string sWindowsPath;
            string[] sConsoleFiles;
            string sAppPath;
            string sLocalAppPath;

            if (string.IsNullOrEmpty(msEvlavelConsole))
                sWindowsPath = "";
            else
            {
                sWindowsPath = msEvlavelConsole;
            }

            // A cached path is returned without checking that the file still exists.
            if (Operators.CompareString(sWindowsPath, "", false) != 0)
            {
                returnConsole = sWindowsPath;
            }
            else
            {
                // Each stage sets a message naming its step before the call that could throw. Its
                // catch appends the exception text and returns "" at once, without trying later
                // locations, so KHError names the step that failed.
                SetKHError(KHErrorCodes.NoConsole, "Error locating Local App Data");
                try
                {
                    sLocalAppPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                }
                catch (Exception exc)
                {
                    ProjectData.SetProjectError(exc);
                    Exception ex = exc;
                    msError = msError + "\r\n" + ex.ToString() + " - " + ex.Message;
                    returnConsole = "";
                    ProjectData.ClearProjectError();
                    return returnConsole;
                }

                sSearchPath = sLocalAppPath;
                // If GetFolderPath gave "", sSearchPath stays "", Directory.Exists is false for
                // it, and this stage finds nothing.
                if (Operators.CompareString(sSearchPath, "", false) != 0)
                {
                    if (Operators.CompareString(Strings.Right(sSearchPath, 1), "\\", false) != 0)
                        sSearchPath += "\\";
                    sSearchPath += "VirtualStore\\Windows";
                }

                SetKHError(KHErrorCodes.NoConsole, "Error searching Local App Data");
                try
                {
                    if (Directory.Exists(sSearchPath))
                    {
                        // The top folder is searched first and subfolders only when that finds
                        // nothing. A subfolder that cannot be read makes the recursive GetFiles
                        // throw, and the catch below then ends the whole search.
                        sConsoleFiles = Directory.GetFiles(sSearchPath, "console.ini", SearchOption.TopDirectoryOnly);
                        if (sConsoleFiles.Count() == 0)
                            sConsoleFiles = Directory.GetFiles(sSearchPath, "console.ini", SearchOption.AllDirectories);
                        // The first entry GetFiles returns is used; .NET does not promise any
                        // order among several matches.
                        if (sConsoleFiles.Count() > 0)
                            sWindowsPath = sConsoleFiles[0];
                    }
                }
                catch (Exception exc)
                {
                    ProjectData.SetProjectError(exc);
                    Exception ex = exc;
                    msError = msError + "\r\n" + ex.ToString() + " - " + ex.Message;
                    returnConsole = "";
                    ProjectData.ClearProjectError();
                    return returnConsole;
                }

                if (Operators.CompareString(sWindowsPath, "", false) == 0)
                {
                    SetKHError(KHErrorCodes.NoConsole, "Error locating UserProfile folder");
                    try
                    {
                        // Second location: the Windows folder under the user profile, searched the
                        // same way, with subfolders.
                        sSearchPath = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
                    }
                    catch (Exception exc)
                    {
                        ProjectData.SetProjectError(exc);
                        Exception ex = exc;
                        msError = msError + "\r\n" + ex.ToString() + " - " + ex.Message;
                        returnConsole = "";
                        ProjectData.ClearProjectError();
                        return returnConsole;
                    }

                    if (Operators.CompareString(sSearchPath, "", false) != 0)
                    {
                        if (Operators.CompareString(Strings.Right(sSearchPath, 1), "\\", false) != 0)
                            sSearchPath += "\\";
                        sSearchPath += "Windows";
                    }

                    SetKHError(KHErrorCodes.NoConsole, "Error searching UserProfile folder");
                    try
                    {
                        if (Directory.Exists(sSearchPath))
                        {
                            sConsoleFiles = Directory.GetFiles(sSearchPath, "console.ini", SearchOption.TopDirectoryOnly);
                            if (sConsoleFiles.Count() == 0)
                                sConsoleFiles = Directory.GetFiles(sSearchPath, "console.ini", SearchOption.AllDirectories);
                            if (sConsoleFiles.Count() > 0)
                                sWindowsPath = sConsoleFiles[0];
                        }
                    }
                    catch (Exception exc)
                    {
                        ProjectData.SetProjectError(exc);
                        Exception ex = exc;
                        msError = msError + "\r\n" + ex.ToString() + " - " + ex.Message;
                        returnConsole = "";
                        ProjectData.ClearProjectError();
                        return returnConsole;
                    }
                }

                if (Operators.CompareString(sWindowsPath, "", false) == 0)
                {
                    SetKHError(KHErrorCodes.NoConsole, "Error locating Windows folder");
                    try
                    {
                        // Third location: the system Windows folder, searched in its top folder
                        // only.
                        sSearchPath = Environment.GetFolderPath(Environment.SpecialFolder.Windows);
                    }
                    catch (Exception exc)
                    {
                        ProjectData.SetProjectError(exc);
                        Exception ex = exc;
                        msError = msError + "\r\n" + ex.ToString() + " - " + ex.Message;
                        returnConsole = "";
                        ProjectData.ClearProjectError();
                        return returnConsole;
                    }

                    SetKHError(KHErrorCodes.NoConsole, "Error searching Windows folder");
                    try
                    {
                        if (Directory.Exists(sSearchPath))
                        {
                            sConsoleFiles = Directory.GetFiles(sSearchPath, "console.ini", SearchOption.TopDirectoryOnly);
                            if (sConsoleFiles.Count() > 0)
                                sWindowsPath = sConsoleFiles[0];
                        }
                    }
                    catch (Exception exc)
                    {
                        ProjectData.SetProjectError(exc);
                        Exception ex = exc;
                        msError = msError + "\r\n" + ex.ToString() + " - " + ex.Message;
                        returnConsole = "";
                        ProjectData.ClearProjectError();
                        return returnConsole;
                    }
                }

                if (Operators.CompareString(sWindowsPath, "", false) == 0)
                {

                    SetKHError(KHErrorCodes.NoConsole, "Error locating AppData roaming folder");
                    try
                    {
                        // Fourth location: an Evlavel folder under roaming AppData, searched in
                        // its top folder only.
                        sAppPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                    }
                    catch (Exception exc)
                    {
                        ProjectData.SetProjectError(exc);
                        Exception ex = exc;
                        msError = msError + "\r\n" + ex.ToString() + " - " + ex.Message;
                        returnConsole = "";
                        ProjectData.ClearProjectError();
                        return returnConsole;
                    }

                    sSearchPath = sAppPath;
                    if (Operators.CompareString(sSearchPath, "", false) != 0)
                    {
                        if (Operators.CompareString(Strings.Right(sSearchPath, 1), "\\", false) != 0)
                            sSearchPath += "\\";
                        sSearchPath += "Evlavel";
                    }

                    SetKHError(KHErrorCodes.NoConsole, "Error searching AppData roaming folder");
                    try
                    {
                        if (Directory.Exists(sSearchPath))
                        {
                            sConsoleFiles = Directory.GetFiles(sSearchPath, "console.ini", SearchOption.TopDirectoryOnly);
                            if (sConsoleFiles.Count() > 0)
                                sWindowsPath = sConsoleFiles[0];
                        }
                    }
                    catch (Exception exc)
                    {
                        ProjectData.SetProjectError(exc);
                        Exception ex = exc;
                        msError = msError + "\r\n" + ex.ToString() + " - " + ex.Message;
                        returnConsole = "";
                        ProjectData.ClearProjectError();
                        return returnConsole;
                    }
                }

                if (Operators.CompareString(sWindowsPath, "", false) == 0)
                {

                    // Fifth location: reuses the LocalApplicationData path read in the first
                    // stage, so no new folder lookup happens here.
                    sSearchPath = sLocalAppPath;
                    if (Operators.CompareString(sSearchPath, "", false) != 0)
                    {
                        if (Operators.CompareString(Strings.Right(sSearchPath, 1), "\\", false) != 0)
                            sSearchPath += "\\";
                        sSearchPath += "Microsoft\\Windows";
                    }

                    SetKHError(KHErrorCodes.NoConsole, "Error searching Local App Data \"Microsoft\\Windows\" folder");
                    try
                    {
                        if (Directory.Exists(sSearchPath))
                        {
                            sConsoleFiles = Directory.GetFiles(sSearchPath, "console.ini", SearchOption.TopDirectoryOnly);
                            if (sConsoleFiles.Count() > 0)
                                sWindowsPath = sConsoleFiles[0];
                        }
                    }
                    catch (Exception exc)
                    {
                        ProjectData.SetProjectError(exc);
                        Exception ex = exc;
                        msError = msError + "\r\n" + ex.ToString() + " - " + ex.Message;
                        returnConsole = "";
                        ProjectData.ClearProjectError();
                        return returnConsole;
                    }
                }

                if (Operators.CompareString(sWindowsPath, "", false) == 0)
                {
                    // When every stage ran without an exception and nothing was found, this
                    // message replaces the stage messages and "" is returned.
                    SetKHError(KHErrorCodes.NoConsole, "No console found on system. No other errors.");
                }
                else
                {
                    ClearKHError();
                }

                // The path found is returned but not stored in msEvlavelConsole, so every call
                // without a cache repeats the search. EvlavelExePath is the caller that stores
                // it.
                returnConsole = sWindowsPath;
            }

            return returnConsole;
        }


        // IDisposable
        private bool disposedValue;

        #endregion
    }
}
