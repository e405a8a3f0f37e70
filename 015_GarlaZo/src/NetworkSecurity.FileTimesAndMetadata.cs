/*
 * Wraps file-time reads and writes, an exclusive-open probe, a read-open probe, an access-rule
 * grant and a document metadata lookup; most of them run between StartImpersonation and Dispose on
 * an ImpersonationClass built from the target path. The time methods and the two probes share one
 * order of steps: construct and start the impersonation object, check the path, and attempt one
 * file operation while catching its exception into the local e. They then dispose the
 * impersonation object and only afterwards rethrow. Empty paths are logged through LogError and
 * reach the caller as an exception carrying "No path specified". GetAllFileMetadata copies one
 * stored-procedure row into an AzureMetaData, and UpdateMetaData builds a blob path from it and
 * hands both to AzureFunctions.
 */
using GalvoNix;
using KHAzureFunctions;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Runtime.CompilerServices;
using System.Security.AccessControl;
using System.Security.Principal;

namespace GarlaZo
{
    public partial class NetworkSecurity
    {
        /// <summary>
        /// Returns the file's last access time in local time, read between StartImpersonation and
        /// Dispose. For a null or empty path it logs and throws rather than returning a value. An
        /// I/O exception from File.GetLastAccessTime is held and rethrown only after the
        /// impersonation object has been disposed.
        /// </summary>
        public static DateTime FileGetLastAccessTime(string sPath)
        {
            // Holds the exception to rethrow; deferring the throw lets the impersonation cleanup
            // run before the caller sees the error.
            Exception e = null;
            // The impersonation object is built and started before the path is checked, so even an
            // empty path goes through the constructor and StartImpersonation.
            ImpersonationClass iImp = new ImpersonationClass(sPath);
            iImp.StartImpersonation();
            DateTime dDate = default(DateTime);
            // Empty-path branch: the exception is created, logged and stored rather than thrown at
            // once, so the Dispose step below still runs first.
            if (string.IsNullOrEmpty(sPath))
            {
                try
                {
                    Exception exNoPath = new Exception("No path specified");
                    try
                    {
                        // A failure inside LogError is swallowed so it cannot replace the no-path
                        // exception that the caller receives.
                        LogError(exNoPath, string.Empty);
                    }
                    catch (Exception ex1)
                    {
                        // SetProjectError followed at once by ClearProjectError records the
                        // exception in the Visual Basic Err object and then resets it, so this
                        // catch in effect discards the exception.
                        ProjectData.SetProjectError(ex1);
                        ProjectData.ClearProjectError();
                    }
                    e = exNoPath;
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    ProjectData.ClearProjectError();
                }
                // Dispose is wrapped so a failure while ending impersonation cannot mask the
                // exception already stored in e; the reference is then cleared.
                if (iImp != null)
                {
                    try
                    {
                        iImp.Dispose();
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        ProjectData.ClearProjectError();
                    }
                    iImp = null;
                }
                // Once the no-path exception has been built, e is set, so an empty-path caller
                // receives that exception here.
                if (!(e == null))
                {
                    throw e;
                }
                return DateTime.MinValue;
            }
            else
            {
                try
                {
                    // File.GetLastAccessTime does not throw for a missing file; it returns a fixed
                    // default time, so a wrong path shows up as an odd date rather than an
                    // exception.
                    dDate = File.GetLastAccessTime(sPath);
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    // Kept instead of rethrown here so the impersonation object is disposed before
                    // the exception propagates.
                    e = ex;
                    ProjectData.ClearProjectError();
                }
                if (iImp != null)
                {
                    try
                    {
                        iImp.Dispose();
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        ProjectData.ClearProjectError();
                    }
                    iImp = null;
                }
                // Rethrows the original exception object from the read, such as a permission or
                // path-format error, after cleanup.
                if (!(e == null))
                {
                    throw e;
                }
                return dDate;
            }
        }
        /// <summary>
        /// Same flow as FileGetLastAccessTime, but the value comes from File.GetLastAccessTimeUtc
        /// and is expressed in UTC.
        /// </summary>
        public static DateTime FileGetLastAccessTimeUtc(string sPath)
        {
            Exception e = null;
            ImpersonationClass iImp = new ImpersonationClass(sPath);
            iImp.StartImpersonation();
            DateTime dDate = default(DateTime);
            if (string.IsNullOrEmpty(sPath))
            {
                try
                {
                    Exception exNoPath = new Exception("No path specified");
                    try
                    {
                        LogError(exNoPath, string.Empty);
                    }
                    catch (Exception ex1)
                    {
                        ProjectData.SetProjectError(ex1);
                        ProjectData.ClearProjectError();
                    }
                    e = exNoPath;
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    ProjectData.ClearProjectError();
                }
                if (iImp != null)
                {
                    try
                    {
                        iImp.Dispose();
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        ProjectData.ClearProjectError();
                    }
                    iImp = null;
                }
                if (!(e == null))
                {
                    throw e;
                }
                return DateTime.MinValue;
            }
            else
            {
                try
                {
                    // Reads in UTC; any I/O exception is deferred until after the impersonation
                    // object is disposed.
                    dDate = File.GetLastAccessTimeUtc(sPath);
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    e = ex;
                    ProjectData.ClearProjectError();
                }
                if (iImp != null)
                {
                    try
                    {
                        iImp.Dispose();
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        ProjectData.ClearProjectError();
                    }
                    iImp = null;
                }
                if (!(e == null))
                {
                    throw e;
                }
                return dDate;
            }
        }
        /// <summary>
        /// Writes the last access time, with oDate taken as local time by File.SetLastAccessTime,
        /// between StartImpersonation and Dispose. An empty path yields the logged no-path
        /// exception. A failed write rethrows its exception after the impersonation object is
        /// disposed.
        /// </summary>
        public static void FileSetLastAccessTime(string sPath, DateTime oDate)
        {
            Exception e = null;
            ImpersonationClass iImp = new ImpersonationClass(sPath);
            iImp.StartImpersonation();
            // The same empty-path handling as the readers, but with nothing to return, the only
            // outcome is the thrown no-path exception.
            if (string.IsNullOrEmpty(sPath))
            {
                try
                {
                    Exception exNoPath = new Exception("No path specified");
                    try
                    {
                        LogError(exNoPath, string.Empty);
                    }
                    catch (Exception ex1)
                    {
                        ProjectData.SetProjectError(ex1);
                        ProjectData.ClearProjectError();
                    }
                    e = exNoPath;
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    ProjectData.ClearProjectError();
                }
                if (iImp != null)
                {
                    try
                    {
                        iImp.Dispose();
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        ProjectData.ClearProjectError();
                    }
                    iImp = null;
                }
                if (!(e == null))
                {
                    throw e;
                }
            }
            else
            {
                try
                {
                    // Runs after StartImpersonation and before Dispose; a permission failure here
                    // is captured in e rather than thrown immediately.
                    File.SetLastAccessTime(sPath, oDate);
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    e = ex;
                    ProjectData.ClearProjectError();
                }
                if (iImp != null)
                {
                    try
                    {
                        iImp.Dispose();
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        ProjectData.ClearProjectError();
                    }
                    iImp = null;
                }
                if (!(e == null))
                {
                    throw e;
                }
            }
        }
        /// <summary>
        /// UTC counterpart of FileSetLastAccessTime: oDate goes to File.SetLastAccessTimeUtc, which
        /// expects a UTC value, with the same empty-path and deferred-rethrow handling.
        /// </summary>
        public static void FileSetLastAccessTimeUtc(string sPath, DateTime oDate)
        {
            Exception e = null;
            ImpersonationClass iImp = new ImpersonationClass(sPath);
            iImp.StartImpersonation();
            if (string.IsNullOrEmpty(sPath))
            {
                try
                {
                    Exception exNoPath = new Exception("No path specified");
                    try
                    {
                        LogError(exNoPath, string.Empty);
                    }
                    catch (Exception ex1)
                    {
                        ProjectData.SetProjectError(ex1);
                        ProjectData.ClearProjectError();
                    }
                    e = exNoPath;
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    ProjectData.ClearProjectError();
                }
                if (iImp != null)
                {
                    try
                    {
                        iImp.Dispose();
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        ProjectData.ClearProjectError();
                    }
                    iImp = null;
                }
                if (!(e == null))
                {
                    throw e;
                }
            }
            else
            {
                try
                {
                    // Any exception from the write is stored so that disposal of the impersonation
                    // object comes first.
                    File.SetLastAccessTimeUtc(sPath, oDate);
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    e = ex;
                    ProjectData.ClearProjectError();
                }
                if (iImp != null)
                {
                    try
                    {
                        iImp.Dispose();
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        ProjectData.ClearProjectError();
                    }
                    iImp = null;
                }
                if (!(e == null))
                {
                    throw e;
                }
            }
        }
        /// <summary>
        /// Returns the last write time in local time, using the same impersonation, empty-path and
        /// deferred-rethrow flow as the access-time reader.
        /// </summary>
        public static DateTime FileGetLastWriteTime(string sPath)
        {
            Exception e = null;
            ImpersonationClass iImp = new ImpersonationClass(sPath);
            iImp.StartImpersonation();
            DateTime dDate = default(DateTime);
            if (string.IsNullOrEmpty(sPath))
            {
                try
                {
                    Exception exNoPath = new Exception("No path specified");
                    try
                    {
                        LogError(exNoPath, string.Empty);
                    }
                    catch (Exception ex1)
                    {
                        ProjectData.SetProjectError(ex1);
                        ProjectData.ClearProjectError();
                    }
                    e = exNoPath;
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    ProjectData.ClearProjectError();
                }
                if (iImp != null)
                {
                    try
                    {
                        iImp.Dispose();
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        ProjectData.ClearProjectError();
                    }
                    iImp = null;
                }
                if (!(e == null))
                {
                    throw e;
                }
                return DateTime.MinValue;
            }
            else
            {
                try
                {
                    // Like the access-time read, a missing file yields the default time rather
                    // than an exception.
                    dDate = File.GetLastWriteTime(sPath);
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    e = ex;
                    ProjectData.ClearProjectError();
                }
                if (iImp != null)
                {
                    try
                    {
                        iImp.Dispose();
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        ProjectData.ClearProjectError();
                    }
                    iImp = null;
                }
                if (!(e == null))
                {
                    throw e;
                }
                return dDate;
            }
        }
        /// <summary>
        /// Returns the last write time in UTC via File.GetLastWriteTimeUtc; the control flow
        /// matches FileGetLastWriteTime.
        /// </summary>
        public static DateTime FileGetLastWriteTimeUtc(string sPath)
        {
            Exception e = null;
            ImpersonationClass iImp = new ImpersonationClass(sPath);
            iImp.StartImpersonation();
            DateTime dDate = default(DateTime);
            if (string.IsNullOrEmpty(sPath))
            {
                try
                {
                    Exception exNoPath = new Exception("No path specified");
                    try
                    {
                        LogError(exNoPath, string.Empty);
                    }
                    catch (Exception ex1)
                    {
                        ProjectData.SetProjectError(ex1);
                        ProjectData.ClearProjectError();
                    }
                    e = exNoPath;
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    ProjectData.ClearProjectError();
                }
                if (iImp != null)
                {
                    try
                    {
                        iImp.Dispose();
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        ProjectData.ClearProjectError();
                    }
                    iImp = null;
                }
                if (!(e == null))
                {
                    throw e;
                }
                return DateTime.MinValue;
            }
            else
            {
                try
                {
                    dDate = File.GetLastWriteTimeUtc(sPath);
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    e = ex;
                    ProjectData.ClearProjectError();
                }
                if (iImp != null)
                {
                    try
                    {
                        iImp.Dispose();
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        ProjectData.ClearProjectError();
                    }
                    iImp = null;
                }
                if (!(e == null))
                {
                    throw e;
                }
                return dDate;
            }
        }
        /// <summary>
        /// Sets the last write time, with oDate taken as local time, between StartImpersonation and
        /// Dispose; failures surface after the impersonation object is disposed.
        /// </summary>
        public static void FileSetLastWriteTime(string sPath, DateTime oDate)
        {
            Exception e = null;
            ImpersonationClass iImp = new ImpersonationClass(sPath);
            iImp.StartImpersonation();
            if (string.IsNullOrEmpty(sPath))
            {
                try
                {
                    Exception exNoPath = new Exception("No path specified");
                    try
                    {
                        LogError(exNoPath, string.Empty);
                    }
                    catch (Exception ex1)
                    {
                        ProjectData.SetProjectError(ex1);
                        ProjectData.ClearProjectError();
                    }
                    e = exNoPath;
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    ProjectData.ClearProjectError();
                }
                if (iImp != null)
                {
                    try
                    {
                        iImp.Dispose();
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        ProjectData.ClearProjectError();
                    }
                    iImp = null;
                }
                if (!(e == null))
                {
                    throw e;
                }
            }
            else
            {
                try
                {
                    // The write happens while impersonation is active; the impersonation object is
                    // disposed whether or not it succeeds.
                    File.SetLastWriteTime(sPath, oDate);
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    e = ex;
                    ProjectData.ClearProjectError();
                }
                if (iImp != null)
                {
                    try
                    {
                        iImp.Dispose();
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        ProjectData.ClearProjectError();
                    }
                    iImp = null;
                }
                if (!(e == null))
                {
                    throw e;
                }
            }
        }
        /// <summary>
        /// UTC counterpart of FileSetLastWriteTime; oDate is handed to File.SetLastWriteTimeUtc,
        /// which expects UTC.
        /// </summary>
        public static void FileSetLastWriteTimeUtc(string sPath, DateTime oDate)
        {
            Exception e = null;
            ImpersonationClass iImp = new ImpersonationClass(sPath);
            iImp.StartImpersonation();
            if (string.IsNullOrEmpty(sPath))
            {
                try
                {
                    Exception exNoPath = new Exception("No path specified");
                    try
                    {
                        LogError(exNoPath, string.Empty);
                    }
                    catch (Exception ex1)
                    {
                        ProjectData.SetProjectError(ex1);
                        ProjectData.ClearProjectError();
                    }
                    e = exNoPath;
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    ProjectData.ClearProjectError();
                }
                if (iImp != null)
                {
                    try
                    {
                        iImp.Dispose();
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        ProjectData.ClearProjectError();
                    }
                    iImp = null;
                }
                if (!(e == null))
                {
                    throw e;
                }
            }
            else
            {
                try
                {
                    // A failed write is held in e and rethrown once the impersonation object has
                    // been disposed.
                    File.SetLastWriteTimeUtc(sPath, oDate);
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    e = ex;
                    ProjectData.ClearProjectError();
                }
                if (iImp != null)
                {
                    try
                    {
                        iImp.Dispose();
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        ProjectData.ClearProjectError();
                    }
                    iImp = null;
                }
                if (!(e == null))
                {
                    throw e;
                }
            }
        }
        /// <summary>
        /// Looks up one document by track reference and turns the first row of the first result
        /// table into an AzureMetaData keyed by column name. It returns null when GetKHD fails or
        /// returns null, when the dataset, tables or rows are missing or empty, or when the table
        /// has no columns. Exceptions from the stored-procedure call itself are not caught here.
        /// </summary>
        public static AzureMetaData GetAllFileMetadata(int nTrackReference, int nversion = 0)
        {
            KHData oKHD = null;
            try
            {
                // A failure to obtain the KHData instance is swallowed and handled like a null
                // result, which gives a null return.
                oKHD = GetKHD();
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }
            if (oKHD == null)
            {
                return null;
            }
            // The only parameter sent to the procedure is the track reference, typed as an
            // integer.
            OleDbParameter oP1 = new OleDbParameter("TrackReference", OleDbType.Integer)
            {
                Value = nTrackReference
            };
            var oParams = new[]{
                    oP1};
            DataSet oDS = null;
            // Not wrapped in try, so an exception from the procedure call propagates to the
            // caller; UpdateMetaData catches and discards it.
            oDS = oKHD.FillDataSetWithoutTransaction("[dbo].[ky_NETSPGetDocumentIM]", oParams, true);
            AzureMetaData oReturn = null;
            // Each nested check guards one level, so a missing or empty result falls through to a
            // null return; only row 0 of table 0 is read, and extra rows or tables are ignored.
            if (!(oDS is null))
            {
                if (!(oDS.Tables is null))
                {
                    if (oDS.Tables.Count > 0)
                    {
                        if (!(oDS.Tables[0].Columns is null))
                        {
                            if (!(oDS.Tables[0].Rows is null))
                            {
                                if (oDS.Tables[0].Rows.Count > 0)
                                {
                                    DataTable oTable = oDS.Tables[0];
                                    DataColumn oColumn;
                                    int nCount = oTable.Columns.Count;
                                    int i = 0;
                                    // Walks every column by index and converts that column's value
                                    // in the first row to text according to its data type.
                                    while (i < nCount)
                                    {
                                        oColumn = null;
                                        try
                                        {
                                            oColumn = oTable.Columns[i];
                                        }
                                        catch (Exception ex)
                                        {
                                            ProjectData.SetProjectError(ex);
                                            ProjectData.ClearProjectError();
                                        }
                                        if (!(oColumn is null))
                                        {
                                            // The full type name is matched as a string; the false
                                            // argument to CompareString makes it a binary,
                                            // case-sensitive comparison.
                                            string sType = oColumn.DataType.ToString();
                                            string sValue = string.Empty;
                                            // Only String, Boolean, DateTime and types whose full
                                            // name starts with System.Int (Int16, Int32, Int64,
                                            // IntPtr) produce text. System.UInt32 starts with
                                            // System.UInt and does not match. Other types such as
                                            // Decimal or Guid leave sValue empty, yet are still
                                            // stored under their column name.
                                            if (Operators.CompareString(sType, "System.String", false) == 0)
                                            {
                                                sValue = Conversions.ToString(oTable.Rows[0][oColumn.ColumnName]);
                                            }
                                            else if (Operators.CompareString(sType, "System.Boolean", false) == 0)
                                            {
                                                sValue = oTable.Rows[0][oColumn.ColumnName].ToString();
                                            }
                                            else if (Operators.CompareString(sType, "System.DateTime", false) == 0)
                                            {
                                                // Dates become text in yyyyMMdd HH:mm:ss form: eight
                                                // digits for year, month and day, a space, then
                                                // 24-hour time with seconds.
                                                sValue = Strings.Format(RuntimeHelpers.GetObjectValue(oTable.Rows[0][oColumn.ColumnName]), "yyyyMMdd HH:mm:ss");
                                            }
                                            else if (sType.IndexOf("System.Int") == 0)
                                            {
                                                sValue = oTable.Rows[0][oColumn.ColumnName].ToString();
                                            }
                                            // Created lazily on the first non-null column, so a
                                            // table that has rows but no columns still yields
                                            // null.
                                            if (oReturn is null)
                                            {
                                                oReturn = new AzureMetaData();
                                            }
                                            // The raw column name is the key; UpdateMetaData later
                                            // looks up MatterUniqueID and FILEPATH under exactly
                                            // these names.
                                            oReturn.SetMetaData(oColumn.ColumnName, sValue);
                                            try
                                            {
                                                // Each column object is disposed after its value has
                                                // been copied; a failure is discarded so one column
                                                // cannot stop the loop.
                                                oColumn.Dispose();
                                            }
                                            catch (Exception ex)
                                            {
                                                ProjectData.SetProjectError(ex);
                                                ProjectData.ClearProjectError();
                                            }
                                            oColumn = null;
                                        }
                                        // Checked increment, so an overflow would throw rather
                                        // than wrap; the loop bound is the column count read
                                        // before the loop.
                                        i = checked(i + 1);
                                    }
                                    oTable = null;
                                }
                            }
                        }
                    }
                }
                // The DataSet is disposed whether or not any metadata was produced, since the
                // values have already been converted to strings.
                oDS.Dispose();
            }
            return oReturn;
        }
        /// <summary>
        /// Pushes a document's metadata to Azure blob storage when Globals.UseAzureBlobStorage is
        /// true. The blob name is the matter ID, a backslash and the track reference, followed by
        /// the extension of the FILEPATH value. For example, MatterUniqueID 1234, track 56 and a
        /// FILEPATH ending in letter.docx give 1234\56.docx. Nothing is sent when the lookup fails
        /// or MatterUniqueID is missing, non-numeric or zero.
        /// </summary>
        public static void UpdateMetaData(int nTrackReference, int nVersion)
        {
            if (!Globals.UseAzureBlobStorage)
                return;
            AzureMetaData oAMD = null;
            try
            {
                // Any exception from the lookup, including one from the stored procedure, is
                // swallowed and leaves oAMD null.
                oAMD = GetAllFileMetadata(nTrackReference, nVersion);
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }
            int nMatterUniqueID = 0;
            try
            {
                // If oAMD is null this line throws, the catch discards the exception and
                // nMatterUniqueID stays 0, which ends the method below; a failed TryParse also
                // leaves 0.
                if (oAMD.Keys.Contains("MatterUniqueID"))
                    int.TryParse(oAMD.GetMetaData("MatterUniqueID", "0"), out nMatterUniqueID);
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }
            // Returning on zero also protects the later oAMD.Keys access, which is outside any
            // try: reaching it needs a parsed non-zero ID, and that needs oAMD to be non-null.
            if (nMatterUniqueID == 0)
                return;
            string sKHPath = string.Empty;
            string sKHFileName = string.Empty;
            string sKHFileExtension = string.Empty;
            // Only the extension of FILEPATH is used; its directory and base name never reach the
            // blob name.
            if (oAMD.Keys.Contains("FILEPATH"))
                sKHFileName = oAMD.GetMetaData("FILEPATH", string.Empty);
            if (!string.IsNullOrEmpty(sKHFileName))
            {
                try
                {
                    // Path.GetExtension returns the extension with its leading dot, for example
                    // ".docx"; if it throws, the path is built without an extension.
                    sKHFileExtension = Path.GetExtension(sKHFileName);
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    ProjectData.ClearProjectError();
                }
            }
            // A backslash separates matter and track; with no extension in FILEPATH the example
            // gives just 1234\56.
            sKHPath = $"{nMatterUniqueID.ToString().Trim()}\\{nTrackReference.ToString().Trim()}";
            if (!string.IsNullOrEmpty(sKHFileExtension))
                sKHPath += sKHFileExtension;
            // The client folder from Globals, the built path and the whole metadata set are passed
            // on; exceptions from this call are not caught here.
            AzureFunctions.UpdateDocumentMetadataToAzure(sKHPath, Globals.AzureBlobStorageClientFolder, oAMD);
        }
        /// <summary>
        /// Reports whether the file can be opened exclusively: true when an open with
        /// FileShare.None fails for any reason, false when it succeeds. DebuggerHidden keeps the
        /// debugger from stepping into or stopping in this method. Empty paths throw the logged
        /// no-path exception. Errors outside the open attempt, such as an invalid path given to the
        /// FileInfo constructor, are rethrown after the impersonation object is disposed.
        /// </summary>
        [System.Diagnostics.DebuggerHidden]
        public static bool FileIsInUse(string sPath)
        {
            Exception e = null;
            ImpersonationClass iImp = new ImpersonationClass(sPath);
            iImp.StartImpersonation();
            bool isInUse;
            if (string.IsNullOrEmpty(sPath))
            {
                try
                {
                    Exception exNoPath = new Exception("No path specified");
                    try
                    {
                        LogError(exNoPath, string.Empty);
                    }
                    catch (Exception ex1)
                    {
                        ProjectData.SetProjectError(ex1);
                        ProjectData.ClearProjectError();
                    }
                    e = exNoPath;
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    ProjectData.ClearProjectError();
                }
                if (iImp != null)
                {
                    try
                    {
                        iImp.Dispose();
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        ProjectData.ClearProjectError();
                    }
                    iImp = null;
                }
                if (!(e == null))
                {
                    throw e;
                }
                return false;
            }
            else
            {
                // Starts false; only a failed open sets it to true.
                isInUse = false;
                try
                {
                    FileStream oFStream = null;
                    // Built outside the inner try blocks, so an invalid path throws here and
                    // reaches the outer catch, becoming the rethrown exception rather than an
                    // in-use result.
                    var oFile = new FileInfo(sPath);
                    bool isReadOnly = false;
                    FileInfo oFileInfo = null;
                    // A second FileInfo for the same path, used only to read the read-only flag; a
                    // failure while reading it leaves isReadOnly false.
                    try
                    {
                        oFileInfo = new FileInfo(sPath);
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        ProjectData.ClearProjectError();
                    }
                    if (!(oFileInfo == null))
                    {
                        try
                        {
                            isReadOnly = oFileInfo.IsReadOnly;
                        }
                        catch (Exception ex)
                        {
                            ProjectData.SetProjectError(ex);
                            ProjectData.ClearProjectError();
                        }
                    }
                    try
                    {
                        try
                        {
                            // Read-only files are opened for Read only, because ReadWrite on them
                            // would fail and be reported as in use. FileShare.None makes the open
                            // fail when another handle already has the file open.
                            if (isReadOnly)
                                oFStream = oFile.Open(FileMode.Open, FileAccess.Read, FileShare.None);
                            else
                            {
                                oFStream = oFile.Open(FileMode.Open, FileAccess.ReadWrite, FileShare.None);
                            }
                        }
                        catch (Exception ex)
                        {
                            // Any open failure counts as in use, including a missing file or
                            // denied access, not only a sharing conflict.
                            ProjectData.SetProjectError(ex);
                            isInUse = true;
                            ProjectData.ClearProjectError();
                        }
                    }
                    finally
                    {
                        // The probe handle is closed at once so the check itself leaves no lock;
                        // Close sits outside the try, so a Close failure reaches the outer catch
                        // and is rethrown.
                        if (!(oFStream == null))
                        {
                            oFStream.Close();
                            try
                            {
                                oFStream.Dispose();
                            }
                            catch (Exception ex)
                            {
                                ProjectData.SetProjectError(ex);
                                ProjectData.ClearProjectError();
                            }
                            oFStream = null;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Failures outside the inner open attempt land here and are rethrown after the
                    // impersonation object is disposed.
                    ProjectData.SetProjectError(ex);
                    e = ex;
                    ProjectData.ClearProjectError();
                }
                if (iImp != null)
                {
                    try
                    {
                        iImp.Dispose();
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        ProjectData.ClearProjectError();
                    }
                    iImp = null;
                }
                if (!(e == null))
                {
                    throw e;
                }
                return isInUse;
            }
        }
        /// <summary>
        /// Reports whether the file can be opened for reading, between StartImpersonation and
        /// Dispose; the result is true only when File.OpenRead succeeds. Unlike FileIsInUse, this
        /// open does not demand exclusive access. Any open failure returns false instead of
        /// throwing. Only an empty path raises an exception here.
        /// </summary>
        public static bool TryFileAccess(string sPath)
        {
            Exception e = null;
            ImpersonationClass iImp = new ImpersonationClass(sPath);
            iImp.StartImpersonation();
            bool canAccess;
            if (string.IsNullOrEmpty(sPath))
            {
                try
                {
                    Exception exNoPath = new Exception("No path specified");
                    try
                    {
                        LogError(exNoPath, string.Empty);
                    }
                    catch (Exception ex1)
                    {
                        ProjectData.SetProjectError(ex1);
                        ProjectData.ClearProjectError();
                    }
                    e = exNoPath;
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    ProjectData.ClearProjectError();
                }
                if (iImp != null)
                {
                    try
                    {
                        iImp.Dispose();
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        ProjectData.ClearProjectError();
                    }
                    iImp = null;
                }
                if (!(e == null))
                {
                    throw e;
                }
                return false;
            }
            else
            {
                canAccess = false;
                try
                {
                    FileStream oFStream = null;
                    try
                    {
                        oFStream = File.OpenRead(sPath);
                        // Set only after OpenRead returns, so any exception from the open leaves
                        // the result false.
                        canAccess = true;
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        ProjectData.ClearProjectError();
                    }
                    // Close and Dispose are wrapped separately, so a failure in one still lets the
                    // other run and cannot change the result already set.
                    if (!(oFStream == null))
                    {
                        try
                        {
                            oFStream.Close();
                        }
                        catch (Exception ex)
                        {
                            ProjectData.SetProjectError(ex);
                            ProjectData.ClearProjectError();
                        }
                        try
                        {
                            oFStream.Dispose();
                        }
                        catch (Exception ex)
                        {
                            ProjectData.SetProjectError(ex);
                            ProjectData.ClearProjectError();
                        }
                        oFStream = null;
                    }
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    e = ex;
                    ProjectData.ClearProjectError();
                }
                if (iImp != null)
                {
                    try
                    {
                        iImp.Dispose();
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        ProjectData.ClearProjectError();
                    }
                    iImp = null;
                }
                if (!(e == null))
                {
                    throw e;
                }
                return canAccess;
            }
        }
        /// <summary>
        /// Returns the MustImpersonate flag of an ImpersonationClass built from the path, without
        /// calling StartImpersonation. Exceptions from the constructor, the flag read or Dispose
        /// are swallowed, so in those cases the result is false and nothing is thrown. An empty
        /// path is not rejected here; it goes to the constructor as is.
        /// </summary>
        public static bool FileUsesNetworkSecurity(string sPath)
        {
            bool bReturn = false;
            ImpersonationClass iImp = null;
            try
            {
                iImp = new ImpersonationClass(sPath);
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }
            if (iImp != null)
            {
                try
                {
                    bReturn = iImp.MustImpersonate;
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    ProjectData.ClearProjectError();
                }
                try
                {
                    iImp.Dispose();
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    ProjectData.ClearProjectError();
                }
            }
            return bReturn;
        }
        /// <summary>
        /// Adds an allow rule granting FullControl on the file to the identity name captured before
        /// impersonation starts, and writes the updated access control after StartImpersonation.
        /// The change is made only when iImp.IsImpersonated is true; otherwise the method returns
        /// without altering anything or reporting it.
        /// </summary>
        public static void FileGetAccess(string sPath)
        {
            Exception e = null;
            string sUserName = null;
            try
            {
                // Read before StartImpersonation, so the name belongs to the identity running the
                // call at entry; a failure here is rethrown before any impersonation object
                // exists.
                sUserName = WindowsIdentity.GetCurrent().Name;
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                e = ex;
                ProjectData.ClearProjectError();
            }
            if (!(e == null))
            {
                throw e;
            }
            // An empty path still reaches the constructor and StartImpersonation before the check
            // below rejects it.
            ImpersonationClass iImp = new ImpersonationClass(sPath);
            iImp.StartImpersonation();
            if (string.IsNullOrEmpty(sPath))
            {
                try
                {
                    Exception exNoPath = new Exception("No path specified");
                    try
                    {
                        LogError(exNoPath, string.Empty);
                    }
                    catch (Exception ex1)
                    {
                        ProjectData.SetProjectError(ex1);
                        ProjectData.ClearProjectError();
                    }
                    e = exNoPath;
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    ProjectData.ClearProjectError();
                }
                if (iImp != null)
                {
                    try
                    {
                        iImp.Dispose();
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        ProjectData.ClearProjectError();
                    }
                    iImp = null;
                }
                if (!(e == null))
                {
                    throw e;
                }
            }
            else
            {
                // A null or empty name skips the grant without an error, while the impersonation
                // object is still disposed below.
                if (sUserName != null)
                {
                    if (!string.IsNullOrEmpty(sUserName))
                    {
                        FileInfo oFileInfo = null;
                        FileSecurity oFS = null;
                        try
                        {
                            // The ACL is changed only while impersonated; a call that is not
                            // impersonated makes no change at all.
                            if (iImp.IsImpersonated)
                            {
                                oFileInfo = new FileInfo(sPath);
                                try
                                {
                                    // If the current access control cannot be read, a new
                                    // FileSecurity object is used, so the write below starts from
                                    // that object rather than from the file's existing rules.
                                    oFS = oFileInfo.GetAccessControl();
                                }
                                catch (Exception ex)
                                {
                                    ProjectData.SetProjectError(ex);
                                    ProjectData.ClearProjectError();
                                }
                                if (oFS is null)
                                    oFS = new FileSecurity();
                                // With InheritanceFlags.None and PropagationFlags.None the rule
                                // applies to this file itself, and the rule names the account
                                // captured before impersonation.
                                oFS.AddAccessRule(new FileSystemAccessRule(sUserName, FileSystemRights.FullControl, InheritanceFlags.None, PropagationFlags.None, AccessControlType.Allow));
                                // A failure to write the ACL, or to construct the FileInfo, is
                                // captured in e and rethrown after the impersonation object is
                                // disposed.
                                oFileInfo.SetAccessControl(oFS);
                            }
                        }
                        catch (Exception ex)
                        {
                            ProjectData.SetProjectError(ex);
                            e = ex;
                            ProjectData.ClearProjectError();
                        }
                        oFS = null;
                        oFileInfo = null;
                    }
                }
                if (iImp != null)
                {
                    try
                    {
                        iImp.Dispose();
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        ProjectData.ClearProjectError();
                    }
                    iImp = null;
                }
                if (!(e == null))
                {
                    throw e;
                }
            }
        }
    }
}
