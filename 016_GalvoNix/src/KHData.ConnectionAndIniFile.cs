using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Reflection;
using static Microsoft.VisualBasic.Strings;

namespace GalvoNix
{
    public partial class KHData : IDisposable
    {
        /// <summary>
        /// bLoadSettings reads the connection settings from the [Database] section of sam.ini in the
        /// install folder (see EvlavelExePath); bOpenConnection opens the connection at once.
        /// </summary>
        public KHData(bool bLoadSettings, bool bOpenConnection)
        {
            ClearKHError();
            mnCommandTimeout = 30;
            moIsolationLevel = System.Data.IsolationLevel.ReadCommitted;
            msApplicationName = Assembly.GetEntryAssembly()?.GetName().Name;

            if (bLoadSettings)
            {
                msExePath = EvlavelExePath();
                if (!string.IsNullOrEmpty(msExePath))
                    msEvlavelSAMIni = msExePath + (Right(msExePath, 1) == "\\" ? "" : "\\") + "sam.ini";
                msEvlavelServer = GetSAMValue("Database", "Server");
                msEvlavelPort = GetSAMValue("Database", "Port");
                msGalvoNixbase = GetSAMValue("Database", "Database");
                msProvider = GetSAMValue("Database", "Provider");
                msDBType = GetSAMValue("Database", "DBType");
                msAzureMaster = GetSAMValue("Database", "AzureMaster");
                msDocumentNamingMethod = GetSAMValue("Database", "DocumentNamingMethod");
                msEvlavelUser = GetSAMValue("Database", "User");
                msEvlavelPassword = GetSAMValue("Database", "Password");
                mbWindowsLogon = GetSAMValue("Database", "WindowsLogon") == "1";
                msIsolationLevel = GetSAMValue("Database", "IsolationLevel");
                if (!Enum.TryParse(msIsolationLevel, true, out moIsolationLevel))
                    moIsolationLevel = System.Data.IsolationLevel.ReadCommitted;
                if (!int.TryParse(GetSAMValue("Database", "CommandTimeout"), out mnCommandTimeout))
                    mnCommandTimeout = 30;
            }

            if (bOpenConnection)
                EvlavelConnection();
        }

        /// <summary>
        /// Hands out the open connection, opening a new one when there is none or the last one was
        /// closed or disposed. Returns null, with the error set, when no connection can be had.
        /// </summary>
        public OleDbConnection EvlavelConnection()
        {
            if (moConn != null && moConn.State == ConnectionState.Open)
                return moConn;
            CloseConnection();

            if (string.IsNullOrEmpty(GetEvlavelConnectionString()))
                return null;

            try
            {
                moConn = new OleDbConnection(msConnectionString);
                moConn.Open();
            }
            catch (Exception ex)
            {
                SetKHError(KHErrorCodes.ConnectionFailure, ex.ToString() + "\r\n" + ex.Message);
                CloseConnection();
                return null;
            }
            return moConn;
        }

        public void CloseConnection()
        {
            if (moConn == null)
                return;
            try
            {
                if (moConn.State != ConnectionState.Closed)
                    moConn.Close();
            }
            catch (Exception ex) { }
            try
            {
                moConn.Dispose();
            }
            catch (Exception ex) { }
            moConn = null;
        }

        /// <summary>
        /// Builds the OLE DB connection string once from the settings; for an Azure database the
        /// host fills in the server and account through the AzureAuthentication event.
        /// </summary>
        private string GetEvlavelConnectionString()
        {
            if (!string.IsNullOrEmpty(msConnectionString))
                return msConnectionString;

            bool bAzure = msDBType == "AzureSQL";
            if (bAzure)
            {
                AzureAuthentication?.Invoke(msAzureMaster, msProvider, ref msAzureServer, ref msAzurePort, ref msAzureDBName, ref msAzureDBUserName, ref msAzureDBUserPwd, ref msAzureEmailAddress);
                AzureHandler?.Invoke(msAzureEmailAddress, ref msAzureHandler);
            }
            string sServer = bAzure ? msAzureServer : msEvlavelServer;
            string sPort = bAzure ? msAzurePort : msEvlavelPort;
            if (string.IsNullOrEmpty(sServer))
            {
                SetKHError(KHErrorCodes.NoConnectionInfo, "No database server set in sam.ini");
                return "";
            }

            try
            {
                OleDbConnectionStringBuilder oBuilder = new OleDbConnectionStringBuilder();
                oBuilder.Provider = string.IsNullOrEmpty(msProvider) ? "SQLOLEDB" : msProvider;
                oBuilder.DataSource = sServer + (string.IsNullOrEmpty(sPort) ? "" : "," + sPort);
                oBuilder["Initial Catalog"] = bAzure ? msAzureDBName : msGalvoNixbase;
                if (mbWindowsLogon && !bAzure)
                    oBuilder["Integrated Security"] = "SSPI";
                else
                {
                    oBuilder["User ID"] = bAzure ? msAzureDBUserName : msEvlavelUser;
                    oBuilder["Password"] = bAzure ? msAzureDBUserPwd : msEvlavelPassword;
                }
                msConnectionString = oBuilder.ConnectionString + ";Application Name=" + msApplicationName + ";";
            }
            catch (Exception ex)
            {
                SetKHError(KHErrorCodes.UnableToBuildConnectionString, ex.ToString() + "\r\n" + ex.Message);
                msConnectionString = "";
            }
            return msConnectionString;
        }

        /// <summary>
        /// Runs a statement; false, with KHErrorCode and KHError set, when it cannot run.
        /// </summary>
        public bool RunSQLCommand(string sSQL)
        {
            ClearKHError();
            try
            {
                if (EvlavelConnection() == null)
                    return false;
                ExecuteStatement(sSQL, true);
                return true;
            }
            catch (Exception ex)
            {
                SetKHError(KHErrorCodes.CommandFailure, ex.ToString() + "\r\n" + ex.Message);
                return false;
            }
        }

        // Managed readers in place of kernel32's GetPrivateProfileStringA / WritePrivateProfileStringA,
        // which do not exist under Mono; same signatures, so the INI callers stay as they were.
        private static int GetPrivateProfileString(ref string lpSectionName, ref string lpKeyName, ref string lpDefault, ref string lpReturnedString, int nSize, ref string lpFileName)
        {
            string[] sLines = File.Exists(lpFileName) ? File.ReadAllLines(lpFileName) : new string[0];
            int nSectionEnd;
            int nLine = FindIniKey(sLines, lpSectionName, lpKeyName, out nSectionEnd);
            string sValue = nLine >= 0 ? sLines[nLine].Substring(sLines[nLine].IndexOf('=') + 1).Trim() : (lpDefault ?? "");
            if (sValue.Length > nSize - 1)
                sValue = sValue.Substring(0, nSize - 1);
            lpReturnedString = sValue;
            return sValue.Length;
        }

        private static bool WritePrivateProfileString(ref string sSection, ref string sKeyName, ref string lpString, ref string lpFileName)
        {
            try
            {
                List<string> oLines = new List<string>(File.Exists(lpFileName) ? File.ReadAllLines(lpFileName) : new string[0]);
                int nSectionEnd;
                int nLine = FindIniKey(oLines.ToArray(), sSection, sKeyName, out nSectionEnd);
                if (nLine >= 0)
                    oLines[nLine] = sKeyName + "=" + lpString;
                else if (nSectionEnd >= 0)
                    oLines.Insert(nSectionEnd, sKeyName + "=" + lpString);
                else
                {
                    oLines.Add("[" + sSection + "]");
                    oLines.Add(sKeyName + "=" + lpString);
                }
                File.WriteAllLines(lpFileName, oLines);
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        // The line of sKey in [sSection], or -1; nSectionEnd is the line after the section's last
        // entry, or -1 when the section is absent. Names compare without case, as Windows does.
        private static int FindIniKey(string[] sLines, string sSection, string sKey, out int nSectionEnd)
        {
            nSectionEnd = -1;
            bool bInSection = false;
            for (int i = 0; i < sLines.Length; i++)
            {
                string sLine = sLines[i].Trim();
                if (sLine.StartsWith("["))
                {
                    bInSection = string.Equals(sLine.Trim('[', ']').Trim(), sSection, StringComparison.OrdinalIgnoreCase);
                    if (bInSection)
                        nSectionEnd = i + 1;
                    continue;
                }
                if (!bInSection || sLine.Length == 0)
                    continue;
                nSectionEnd = i + 1;
                int n = sLine.IndexOf('=');
                if (n > 0 && string.Equals(sLine.Substring(0, n).Trim(), sKey, StringComparison.OrdinalIgnoreCase))
                    return i;
            }
            return -1;
        }
    }
}
