/*
 * Wraps three kinds of shared plumbing: database access through one static KHData instance,
 * registry lookups, and text and image resources embedded in the executing assembly. Every DBCode
 * method goes through OpenDBConnection, which creates moKHD when it is null. Most of them end with
 * CloseDBConnection, which discards moKHD so the next call starts afresh; the StayConnected
 * variants skip that close and leave moKHD for reuse. Failures are not thrown but come back as
 * false, null or an empty string. ExecuteQuery and ExecuteQueryStayConnected also keep KHData's
 * error code and text in static fields. ResCode fills numbered placeholders in resource strings.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.IO.Ports;
using System.Reflection;
using System.Resources;
using System.Security.Cryptography;
using System.Text;
using System.Timers;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.Win32;
using GalvoNix;
using System.Threading;

namespace ApptOutNET
{
    internal class DBCode
    {
        /// <summary>
        /// Error code and text from the last failed ExecuteQuery or ExecuteQueryStayConnected; both
        /// are reset to 0 and empty at the start of each of those calls, so they describe only the
        /// most recent one.
        /// </summary>
        internal static int mnLastErrorCode = 0;
        internal static string msLastError;
        /// <summary>
        /// Shared by every DBCode method; null means no instance exists yet, and CloseDBConnection
        /// sets it back to null so the next OpenDBConnection builds a new one.
        /// </summary>
        internal static KHData moKHD = null;

        // check DB connection
        internal static bool OpenDBConnection()
        {
            if (moKHD == null)
            {
                moKHD = new KHData();
            }

            try
            {
                // Success means a non-null connection in the Open state; a null connection, any
                // other state, or an exception all yield false.
                var oSQLConnection = moKHD.EvlavelConnection();
                if (oSQLConnection == null)
                {
                    return false;
                }
                else if (oSQLConnection.State != ConnectionState.Open)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        // check closed DB connection
        internal static bool CloseDBConnection()
        {
            try
            {
                // nothing to do
                if (moKHD == null)
                { 
                    // Never opened or already closed counts as success.
                    return true;
                }
                moKHD.CloseConnection();
                // Dropping the reference after CloseConnection makes the next OpenDBConnection
                // create a fresh KHData instead of reusing the closed one.
                moKHD = null;
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        // return a dataset using SQL
        public static DataSet GetDataSet(string sql)
        {
            OleDbTransaction oTransaction = null;
            try
            {
                if (OpenDBConnection())
                {
                    // The transaction has to be started before the command is built, because the
                    // adapter's select command must be enlisted in it below.
                    oTransaction = moKHD.EvlavelConnection().BeginTransaction(IsolationLevel.ReadUncommitted);
                    var oCommand = new OleDbCommand(sql, moKHD.EvlavelConnection());
                    var oAdapter = new OleDbDataAdapter(oCommand);
                    // OleDb rejects a command on a connection with a pending local transaction
                    // unless the command carries that transaction, so without this Fill would
                    // throw.
                    oAdapter.SelectCommand.Transaction = oTransaction;
                    // The timeout is in seconds, so a query running past 20 seconds makes Fill
                    // throw, which leads to the rollback path and a null result.
                    oAdapter.SelectCommand.CommandTimeout = 20;
                    var oDataSet = new DataSet();
                    // Results land in a table named "dataset", which is also Tables[0] of the
                    // returned set.
                    oAdapter.Fill(oDataSet, "dataset");
                    try
                    {
                        if (oTransaction != null)
                        {
                            try
                            {
                                // The read transaction is committed only to end it; a failed
                                // commit is ignored and the filled DataSet is still returned.
                                oTransaction.Commit();
                                oTransaction.Dispose();
                                oTransaction = null;
                            }
                            catch(Exception e)
                            {
                            }
                        }
                    }
                    catch(Exception e)
                    {
                    }
                    // The finally block still runs after this return, so the connection is already
                    // closed when the caller gets the data.
                    return oDataSet;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                try
                {
                    if (oTransaction != null)
                    {
                        try
                        {
                            // Any failure while building or filling rolls back the transaction if
                            // one was begun; errors from the rollback itself are ignored.
                            oTransaction.Rollback();
                            oTransaction.Dispose();
                            oTransaction = null;
                        }
                        catch(Exception e)
                        {
                        }
                    }
                }
                catch(Exception e)
                {    
                }
                return null;
            }
            finally { CloseDBConnection(); }
        }

        // return a dataset using SQL stay connected
        public static DataSet GetDataSetStayConnected(string sql)
        {
            // Same steps and results as GetDataSet but with no finally block, so moKHD and its
            // connection stay open after success or failure; only an explicit CloseDBConnection
            // releases them.
            OleDbTransaction oTransaction = null;
            try
            {
                if (OpenDBConnection())
                {
                    oTransaction = moKHD.EvlavelConnection().BeginTransaction(IsolationLevel.ReadUncommitted);
                    var oCommand = new OleDbCommand(sql, moKHD.EvlavelConnection());
                    var oAdapter = new OleDbDataAdapter(oCommand);
                    oAdapter.SelectCommand.Transaction = oTransaction;
                    oAdapter.SelectCommand.CommandTimeout = 20;
                    var oDataSet = new DataSet();
                    oAdapter.Fill(oDataSet, "dataset");
                    try
                    {
                        if (oTransaction != null)
                        {
                            try
                            {
                                oTransaction.Commit();
                                oTransaction.Dispose();
                                oTransaction = null;
                            }
                            catch(Exception e)
                            {
                            }
                        }
                    }
                    catch(Exception e)
                    {
                    }
                    return oDataSet;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                try
                {
                    if (oTransaction != null)
                    {
                        try
                        {
                            oTransaction.Rollback();
                            oTransaction.Dispose();
                            oTransaction = null;
                        }
                        catch(Exception e)
                        {
                        }
                    }
                }
                catch(Exception e)
                {    
                }
                return null;
            }
        }

        public static bool ExecuteQuery(string sql)
        {
            // Runs a non-query statement through RunSQLCommand and returns its result. On false,
            // KHData's error code and text are copied into the static fields. If the connection
            // cannot be opened, the result is false and the fields stay at 0 and empty.
            mnLastErrorCode = 0;
            msLastError = "";
            SemaphoreSlim oSem = new SemaphoreSlim(1, 1);
            oSem.Wait();
            try
            {
                if (OpenDBConnection())
                {
                    if (!moKHD.RunSQLCommand(sql))
                    {
                        mnLastErrorCode = moKHD.KHErrorCode();
                        msLastError = moKHD.KHError();
                        CloseDBConnection();
                        return false;
                    }
                    else
                    {
                        CloseDBConnection();
                        return true;
                    }
                }
                else
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                return false;
            }
            finally { CloseDBConnection(); }
        }


        /// <summary>
        /// Same as ExecuteQuery but never closes, so moKHD stays open for the next call whether the
        /// statement succeeds or fails.
        /// </summary>
        public static bool ExecuteQueryStayConnected(string sql)
        {
            mnLastErrorCode = 0;
            msLastError = "";
            SemaphoreSlim oSem = new SemaphoreSlim(1, 1);
            oSem.Wait();
            try
            {
                if (OpenDBConnection())
                {
                    if (!moKHD.RunSQLCommand(sql))
                    {
                        mnLastErrorCode = moKHD.KHErrorCode();
                        msLastError = moKHD.KHError();
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
                else
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                return false;
            }

        }
    }

    internal class RegCode
    {
        // check for ghostscript active
        private static bool mbGhostScriptChecked = false;
        /// <summary>
        /// Cached result of the one-time lookup in IsGhostscriptActive; msGhostScriptPath holds the
        /// executable path built from the registry value, or empty.
        /// </summary>
        private static bool mbGhostScriptActive = false;
        private static string msGhostScriptPath;

        // get registry
        internal static RegistryKey GetAppRegistryKey()
        {
            // Returns the writable key HKEY_CURRENT_USER\Software\Evlavel\<assembly simple name>.
            // Each level is opened, and created when opening fails or finds nothing; any level
            // that still cannot be obtained makes the result null. Parent keys are disposed on the
            // way down, but the returned key is left open for the caller to dispose.
            RegistryKey oSoftwareKey;
            RegistryKey oEvlavelKey;
            RegistryKey oAppKey;
            string sAssemblyName = "";

            try
            {
                sAssemblyName = Assembly.GetExecutingAssembly().GetName().ToString();
                // GetName().ToString() yields a display name such as "MyApp, Version=...,
                // Culture=..., PublicKeyToken=..."; the text before the first comma is the simple
                // name "MyApp".
                sAssemblyName = sAssemblyName.Substring(0, sAssemblyName.IndexOf(","));
            }
            catch (Exception ex)
            {
            }

            if (string.IsNullOrEmpty(sAssemblyName))
            {
                // Keeps a usable subkey name if the assembly name cannot be read.
                sAssemblyName = "Unknown";
            }

            oSoftwareKey = null;
            try
            {
                oSoftwareKey = Registry.CurrentUser.OpenSubKey("Software", RegistryKeyPermissionCheck.ReadWriteSubTree);
            }
            catch (Exception ex)
            {
            }
            if (oSoftwareKey == null)
            {
                try
                {
                    oSoftwareKey = Registry.CurrentUser.CreateSubKey("Software", RegistryKeyPermissionCheck.ReadWriteSubTree);
                }
                catch (Exception ex)
                {
                    return null;
                }
            }
            if (oSoftwareKey == null)
            {
                return null;
            }

            oEvlavelKey = null;
            try
            {
                oEvlavelKey = oSoftwareKey.OpenSubKey("Evlavel", RegistryKeyPermissionCheck.ReadWriteSubTree);
            }
            catch (Exception ex)
            {
            }
            if (oEvlavelKey == null)
            {
                try
                {
                    oEvlavelKey = oSoftwareKey.CreateSubKey("Evlavel", RegistryKeyPermissionCheck.ReadWriteSubTree);
                }
                catch (Exception ex)
                {
                    oSoftwareKey.Dispose();
                    return null;
                }
            }
            // The parent is no longer needed once the child key is open; disposing it leaves the
            // child usable.
            oSoftwareKey.Dispose();
            if (oEvlavelKey == null)
            {
                return null;
            }

            oAppKey = null;
            try
            {
                oAppKey = oEvlavelKey.OpenSubKey(sAssemblyName, RegistryKeyPermissionCheck.ReadWriteSubTree);
            }
            catch (Exception ex)
            {
            }
            if (oAppKey == null)
            {
                try
                {
                    oAppKey = oEvlavelKey.CreateSubKey(sAssemblyName, RegistryKeyPermissionCheck.ReadWriteSubTree);
                }
                catch (Exception ex)
                {
                    oEvlavelKey.Dispose();
                    return null;
                }
            }
            oEvlavelKey.Dispose();
            if (oAppKey == null)
            {
                return null;
            }
            else
            {
                return oAppKey;
            }
        }

        public static bool IsGhostscriptActive()
        {
            RegistryKey oKey;
            string sRegPath;

            // only check once
            if (!mbGhostScriptChecked)
            {
                // Set before the lookup, so a missing key or failed open is remembered too; the
                // registry is read at most once per process.
                mbGhostScriptChecked = true;
                oKey = null;
                try
                {
                    oKey = Registry.LocalMachine.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\GPL Ghostscript Lite_is1", false);
                }
                catch (Exception ex)
                {
                    oKey = null;
                }
                if (oKey != null)
                {
                    // set flag
                    mbGhostScriptActive = true;
                    // The default "" covers a missing value. The key's presence alone sets the
                    // flag, so the result can be active with an empty path.
                    sRegPath = oKey.GetValue("Inno Setup: App Path", "").ToString();
                    if (string.IsNullOrEmpty(sRegPath))
                    {
                        msGhostScriptPath = "";
                    }
                    else
                    {
                        msGhostScriptPath = sRegPath;
                        // Example: an App Path of C:\gs gives C:\gs\gswin32c, with no extension
                        // added.
                        msGhostScriptPath += "\\" + "gswin32c";
                    }
                    // clean up
                    oKey.Dispose();
                    oKey = null;
                }
            }
            return mbGhostScriptActive;
        }

        public static string GhostScriptPath()
        {
            // Returns empty when the uninstall entry is absent, and also when it exists without an
            // App Path value.
            if (!IsGhostscriptActive())
            {
                msGhostScriptPath = "";
                return msGhostScriptPath;
            }
            if (String.IsNullOrEmpty(msGhostScriptPath))
            {
                return "";
            }
            else
            {
                return msGhostScriptPath;
            }
        }
    }

    internal class ResCode
    {
        // get resource string
        internal static string GetSQLStatement(string sIdentifier, params string[] sValues)
        {

            // Looks up sIdentifier in the embedded resource set <assembly>.SQL and puts sValues
            // into numbered tokens %01, %02 and so on, the first value going to %01.
            string sAssemblyName = "";

            if (String.IsNullOrEmpty(sIdentifier))
            {
                return "";
            }
            try
            {
                sAssemblyName = Assembly.GetExecutingAssembly().GetName().ToString();
                sAssemblyName = sAssemblyName.Substring(0, sAssemblyName.IndexOf(","));
            }
            catch (Exception ex)
            {
            }

            if (String.IsNullOrEmpty(sAssemblyName))
            {
                return "";
            }

            ResourceManager rm;
            try
            {
                rm = new ResourceManager(sAssemblyName + ".SQL", Assembly.GetExecutingAssembly());
            }
            catch (Exception ex)
            {
                return "";
            }

            string sStmt;
            try
            {
                sStmt = rm.GetString(sIdentifier);
            }
            catch (Exception ex)
            {
                return "";
            }

            // Tokens are replaced from the highest index down. Example with values ("O'Brien",
            // "5") on WHERE Name='%01' AND Id=%02: i=2 turns %02 into 5, then i=1 turns %01 into
            // O''Brien.
            int i = sValues.Length;
            string sSearch;
            string sValue;
            while (i >= 1)
            {
                sValue = sValues[i - 1];
                if (String.IsNullOrEmpty(sValue))
                {
                    // Null values become empty text so the Replace calls below can run.
                    sValue = "";
                }
                // Doubling single quotes keeps a value inside a quoted SQL string literal from
                // ending it.
                sValue = sValue.Replace("'", "''");
                // Taking the right two characters of "00"+i pads to two digits: 3 gives "03" and
                // 12 gives "12", but 100 gives "00", so more than 99 values do not map to distinct
                // tokens.
                sSearch = Strings.Right("00" + i.ToString(), 2);
                sStmt = sStmt.Replace("%" + sSearch, sValue);
                i -= 1;
            }
            return sStmt;
        }

        // get resource string
        internal static string GetError(string sIdentifier, params string[] sValues)
        {
            // Same lookup and substitution as GetSQLStatement but from the <assembly>.Errors
            // resource set; quotes in values are doubled here too, so the message shows '' for
            // each ' in a value.
            string sAssemblyName = "";

            if (String.IsNullOrEmpty(sIdentifier))
            {
                return "";
            }
            try
            {
                sAssemblyName = Assembly.GetExecutingAssembly().GetName().ToString();
                sAssemblyName = sAssemblyName.Substring(0, sAssemblyName.IndexOf(","));
            }
            catch (Exception ex)
            {
            }

            if (String.IsNullOrEmpty(sAssemblyName))
            {
                return "";
            }

            ResourceManager rm;
            try
            {
 
                rm = new ResourceManager(sAssemblyName + ".Errors", Assembly.GetExecutingAssembly());
            }
            catch (Exception ex)
            {
                return "";
            }

            string sStmt;
            try
            {
                sStmt = rm.GetString(sIdentifier);
            }
            catch (Exception ex)
            {
                return "";
            }

            int i = sValues.Length;
            string sSearch;
            string sValue;
            while (i >= 1)
            {
                sValue = sValues[i - 1];
                if (String.IsNullOrEmpty(sValue))
                {
                    sValue = "";
                }
                sValue = sValue.Replace("'", "''");
                sSearch = Strings.Right("00" + i.ToString(), 2);
                sStmt = sStmt.Replace("%" + sSearch, sValue);
                i -= 1;
            }
            return sStmt;
        }

        // retrieve an image from the named resource
        internal static Bitmap GetImage(string sIdentifier, string sResource)
        {
            // Reads sIdentifier from the resource set named <assembly>.<sResource> and returns it
            // as a Bitmap. An empty identifier, a missing resource set, or an object that is not a
            // Bitmap all give null.
            string sAssemblyName = "";

            if (String.IsNullOrEmpty(sIdentifier))
            {
                return null;
            }
            // set up assembly name
            try
            {
                sAssemblyName = Assembly.GetExecutingAssembly().GetName().ToString();
                sAssemblyName = sAssemblyName.Substring(0, sAssemblyName.IndexOf(","));
            }
            catch (Exception ex)
            {
            }

            if (String.IsNullOrEmpty(sAssemblyName))
            {
                return null;
            }

            ResourceManager rm;
            try
            {
                // Unlike the two string lookups, the caller chooses the resource set: for example,
                // sResource "Images" reads <assembly>.Images.
                rm = new ResourceManager(sAssemblyName + "." + sResource, Assembly.GetExecutingAssembly());
            }
            catch (Exception ex)
            {
                return null;
            }

            try
            {
                return (Bitmap)rm.GetObject(sIdentifier);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

    }

}
