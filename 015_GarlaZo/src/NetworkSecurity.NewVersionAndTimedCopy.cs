/*
 * Records new versions of tracked documents and copies files within time limits. FileUNCInfo and
 * FileSaveNewVersion both read a document's current record through the ky_NETSPGetAzureDATInfo
 * procedure, on a connection from GetKHD. FileSaveNewVersion then registers a new version and
 * moves the old content aside, either on a file share or in Azure blob storage depending on
 * Globals.UseAzureBlobStorage. Afterwards it stamps the versioning date, or deletes the
 * registration when the file work did not finish. FileCopy reads the whole source into memory
 * under one impersonation and writes it to the target under another, in one-megabyte chunks,
 * stopping when a time or thread check fails. Most failures are recorded with
 * ProjectData.SetProjectError and cleared at once.
 */
using GalvoNix;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;

namespace GarlaZo
{
    public partial class NetworkSecurity
    {
        /// <summary>
        /// Returns the trimmed FilePath column of the first row that ky_NETSPGetAzureDATInfo yields
        /// for nTrackReference. It returns an empty string when no connection can be obtained, the
        /// procedure call throws, or no row comes back. The connection and data set are released
        /// before returning, and errors while releasing them are swallowed.
        /// </summary>
        public static string FileUNCInfo(int nTrackReference, int nVersion)
        {
            KHData cConnection = null;
            // A GetKHD failure is swallowed here, which leaves cConnection null so the next check
            // ends the method with an empty string.
            try
            {
                cConnection = GetKHD();
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }
            if (cConnection == null)
                return string.Empty;
            OleDbParameter[] aoParameterArray = new OleDbParameter[2];
            OleDbParameter cParam = new OleDbParameter("TrackReference", OleDbType.Integer);
            cParam.Value = RuntimeHelpers.GetObjectValue(nTrackReference);
            OleDbParameter cParam2 = new OleDbParameter("Version", OleDbType.Integer);
            // Version is sent as 0, the same value FileSaveNewVersion passes to this procedure
            // when it reads the current record.
            cParam2.Value = RuntimeHelpers.GetObjectValue(0);
            aoParameterArray[0] = cParam;
            aoParameterArray[1] = cParam2;
            // Stays empty unless a row is found, so every failure path below falls through to
            // returning an empty string.
            string returnValue = string.Empty;
            DataSet cDS = null;
            // An exception from the procedure call leaves cDS null, which the guard below treats
            // the same as an empty result.
            try
            {
                cDS = cConnection.FillDataSetWithoutTransaction("[dbo].[ky_NETSPGetAzureDATInfo]", aoParameterArray, false);
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }
            // Each level is checked in turn (data set, table collection, first table, its rows) so
            // that a missing or empty result cannot throw when row 0 is read.
            if (cDS is object && cDS.Tables is object && cDS.Tables.Count > 0 && cDS.Tables[0].Rows is object && cDS.Tables[0].Rows.Count > 0)
            {
                DataRow cDR = cDS.Tables[0].Rows[0];
                returnValue = cDR["FilePath"].ToString().Trim();
                cDR = null;
            }
            // The data set is disposed as soon as the value is copied out, and a failure while
            // disposing is recorded and ignored so it cannot replace the result.
            if (cDS is object)
            {
                try
                {
                    cDS.Dispose();
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    ProjectData.ClearProjectError();
                }
            }
            cDS = null;
            // The connection is disposed but not explicitly closed here, unlike the end of
            // FileSaveNewVersion, which calls CloseConnection first.
            try
            {
                cConnection.Dispose();
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }
            cConnection = null;
            return returnValue;
        }

        /// <summary>
        /// Registers a new version of document nTrackReference and keeps the old content as a past
        /// version, then replaces the current file with sModifiedLocation. The file handling
        /// depends on Globals.UseAzureBlobStorage. The version row from
        /// ky_NETSPGetNextDocumentVersion is kept and dated only when the file work sets
        /// bDocumentCopied; otherwise it is deleted again by its id. Database and copy errors are
        /// swallowed, so callers get no signal of failure.
        /// </summary>
        public static void FileSaveNewVersion(int nTrackReference, string sOriginalLocation, string sModifiedLocation, string sCurrentHandler, string sNewVersionComment)
        {
            KHData cConnection = null;
            // The first connection is used only to read the current record, and it is disposed
            // before any file checks run.
            try
            {
                cConnection = GetKHD();
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }
            if (cConnection == null)
                return;

            // These names stay empty when no current record is found, and only the Azure branch
            // below uses them.
            var azureFilePath = string.Empty;
            var pastVersionFilename = string.Empty;
            // currentVersion is filled from RetrievedVersion but no later step in this method
            // reads it.
            var currentVersion = 0;

            // Get current file information
            OleDbParameter[] parametersArray = new OleDbParameter[2];
            var op1_EQ = new OleDbParameter("TrackReference", OleDbType.Integer)
            {
                Value = nTrackReference
            };
            var op2_EQ = new OleDbParameter("Version", OleDbType.Integer)
            {
                Value = 0
            };

            parametersArray[0] = op1_EQ;
            parametersArray[1] = op2_EQ;

            DataSet dataSet = null;
            try
            {
                dataSet = cConnection.FillDataSetWithoutTransaction("[dbo].[ky_NETSPGetAzureDATInfo]", parametersArray, false);
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }

            if (dataSet != null)
            {
                // Without a row, azureFilePath and pastVersionFilename stay empty, but the data
                // set is still disposed below.
                if (dataSet.Tables != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows != null && dataSet.Tables[0].Rows.Count > 0)
                {
                    DataRow dataRow = dataSet.Tables[0].Rows[0];
                    var storedFilePath = dataRow["FilePath"].ToString().Trim();
                    // Worked example: with MatterUniqueID "M1", TrackReference 42,
                    // RetrievedVersion 3, a stored path ending ".docx" and a modified file ending
                    // ".pdf", azureFilePath becomes "M1\42.pdf" and pastVersionFilename becomes
                    // "M1\42_V3.docx". The current name takes the new file's extension, and the
                    // past name keeps the stored file's extension.
                    azureFilePath = dataRow["MatterUniqueID"].ToString().Trim() + "\\" + dataRow["TrackReference"].ToString().Trim();
                    pastVersionFilename = azureFilePath;
                    azureFilePath += System.IO.Path.GetExtension(sModifiedLocation);
                    pastVersionFilename = pastVersionFilename + "_V" + dataRow["RetrievedVersion"].ToString().Trim() + System.IO.Path.GetExtension(storedFilePath);
                    // Conversions.ToInteger is the Visual Basic conversion, so a numeric string
                    // value in RetrievedVersion also converts.
                    currentVersion = Conversions.ToInteger(dataRow["RetrievedVersion"]);
                    dataRow = null;
                }
                try
                {
                    dataSet.Dispose();
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    ProjectData.ClearProjectError();
                }
            }
            dataSet = null;

            // The read connection is released here. A second one is opened only after the checks
            // below pass, so an early return never registers a version.
            try
            {
                cConnection.Dispose();
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }
            cConnection = null;

            // On a file share, both paths must be non-empty and exist, and must differ when
            // compared after ToLower. Otherwise the method returns without touching the database,
            // because the share branch copies the original into the version slot and then
            // overwrites it with the modified file.
            if (!Globals.UseAzureBlobStorage)
            {
                // CompareString with false compares ordinally, so the ToLower calls are what make
                // this comparison case-insensitive.
                if (Operators.CompareString(sOriginalLocation.ToLower(), sModifiedLocation.ToLower(), false) == 0)
                    return;
                if (string.IsNullOrEmpty(sOriginalLocation))
                    return;
                if (string.IsNullOrEmpty(sModifiedLocation))
                    return;
                if (!FileExists(sOriginalLocation))
                    return;
                if (!FileExists(sModifiedLocation))
                    return;
            }
            else
            {
                if (string.IsNullOrEmpty(sModifiedLocation))
                    return;
                if (!FileExists(sModifiedLocation))
                    return;
            }

            // This second connection registers the version and later either dates it or deletes
            // it. It is closed and disposed at the end of the method.
            try
            {
                cConnection = GetKHD();
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }
            if (cConnection is null)
                return;

            dataSet = null;
            // This flag decides between keeping the new version registration (dated) and deleting
            // it by versionId.
            var bDocumentCopied = false; // Track if document was copied in versions folder
            // Stays 0 when the registration call fails or its id cannot be read, and 0 prevents
            // the delete call below.
            var versionId = 0;

            // Create version registration
            try
            {
                // The registration call sends the comment as an unbounded VarChar (size -1). It is
                // expected to return a row whose id names the new version record and whose
                // FilePath is where the old current file should be kept.
                var op1_EQ2 = new OleDbParameter("TrackReference", OleDbType.Integer)
                {
                    Value = nTrackReference
                };
                var op2_EQ2 = new OleDbParameter("Comment", OleDbType.VarChar, -1)
                {
                    Value = sNewVersionComment
                };

                OleDbParameter[] parametersArray2 = new OleDbParameter[2];
                parametersArray2[0] = op1_EQ2;
                parametersArray2[1] = op2_EQ2;

                // Pass comment to stored procedure
                dataSet = cConnection.FillDataSet("[dbo].[ky_NETSPGetNextDocumentVersion]", parametersArray2, true);
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }

            if (dataSet != null)
            {
                // Without a returned row no file work is tried, bDocumentCopied stays false and
                // versionId stays 0, so neither the dating nor the delete call runs.
                if (dataSet.Tables != null && dataSet.Tables.Count > 0
                && dataSet.Tables[0].Rows != null && dataSet.Tables[0].Rows.Count > 0)
                {
                    var currentFilePath = string.Empty;
                    // If reading id throws, both values keep their defaults. If only FilePath
                    // fails, versionId is set and currentFilePath stays empty, and the later copy
                    // to an empty path fails into the catch, leading to the delete branch.
                    try
                    {
                        versionId = Conversions.ToInteger(dataSet.Tables[0].Rows[0]["id"]);
                        currentFilePath = Conversions.ToString(dataSet.Tables[0].Rows[0]["FilePath"]);
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        ProjectData.ClearProjectError();
                    }

                    // Handle different storage: UNC for local mode, Azure blob for Azure mode
                    if (!Globals.UseAzureBlobStorage)
                    {
                        // Old current file moved to versions folder renamed as old version
                        try
                        {
                            // Order matters here. The old content at sOriginalLocation is first
                            // copied into the version slot at currentFilePath, removing anything
                            // already there. Only then is sOriginalLocation overwritten with the
                            // modified file, so the previous content is kept before it is
                            // replaced.
                            if (FileExists(currentFilePath))
                                DeleteFileHard(currentFilePath);
                            FileCopy(sOriginalLocation, currentFilePath, true);

                            // New copy ovewrites the current file which will be used for version control
                            if (!string.IsNullOrEmpty(sModifiedLocation))
                            {
                                // The original is removed only when both files exist, and then the
                                // modified file is copied in its place.
                                if (FileExists(sModifiedLocation) && FileExists(sOriginalLocation)) // Overwrite
                                    DeleteFileHard(sOriginalLocation);
                                FileCopy(sModifiedLocation, sOriginalLocation, true);
                                // The replaced file takes the modified file's last write time as
                                // both its creation and last write time, so it carries the edit
                                // time rather than the copy time.
                                FileSetCreationTime(sOriginalLocation, FileGetLastWriteTime(sModifiedLocation));
                                FileSetLastWriteTime(sOriginalLocation, FileGetLastWriteTime(sModifiedLocation));
                                // Set only after every copy and timestamp call above has returned.
                                // An exception from any of them skips this and leads to the
                                // registration being deleted.
                                bDocumentCopied = true;
                            }
                        }
                        catch (Exception ex)
                        {
                            ProjectData.SetProjectError(ex);
                            ProjectData.ClearProjectError();
                        }
                    }
                    else
                    {
                        // Azure mode: get old version from current, upload it as past version, replace current

                        var tempFolderPath = Globals.CreateATempFolder(false);
                        var tempCurrentFilePath = System.IO.Path.Combine(tempFolderPath, System.IO.Path.GetFileName(sModifiedLocation));

                        try
                        {
                            // Download the CURRENT file (which is the old version being replaced)
                            tempCurrentFilePath = NetworkSecurity.FileGetForOpen(nTrackReference, 0, tempCurrentFilePath); // Get current version

                            // Upload past version to versions folder
                            KHAzureFunctions.AzureFunctions.UploadDocumentToAzure(tempCurrentFilePath, pastVersionFilename, Globals.AzureBlobStorageClientVersionsFolder);

                            // Upload NEW version (modified local file) as current file
                            var newMetadata = NetworkSecurity.GetAllFileMetadata(nTrackReference, 0);

                            // Upload new version to main Azure folder (replaces current)
                            KHAzureFunctions.AzureFunctions.UploadDocumentToAzure(sModifiedLocation, azureFilePath, Globals.AzureBlobStorageClientFolder, newMetadata);

                            // Reached only when the download, both uploads and the metadata call
                            // returned without throwing.
                            bDocumentCopied = true;
                        }
                        catch (Exception ex)
                        {
                            ProjectData.SetProjectError(ex);
                            ProjectData.ClearProjectError();
                        }
                    }
                }
                // Delete/Update version registration
                if (bDocumentCopied)
                {
                    var op1_EQ2 = new OleDbParameter("TrackReference", OleDbType.Integer)
                    {
                        Value = nTrackReference
                    };
                    var op2_EQ2 = new OleDbParameter("Handler", OleDbType.VarChar, 10)
                    {
                        Value = sCurrentHandler
                    };
                    // The modified file's last write time is sent as text of the form "2024-01-31
                    // 13:05:09", which is 19 characters and fits the 20-character parameter.
                    var op3_EQ = new OleDbParameter("DateTime", OleDbType.VarChar, 20)
                    {
                        Value = FileGetLastWriteTime(sModifiedLocation).ToString("yyyy-MM-dd HH:mm:ss")
                    };
                    // Update versioning date.

                    OleDbParameter[] parametersArray3 = new OleDbParameter[3];
                    parametersArray3[0] = op1_EQ2;
                    parametersArray3[1] = op2_EQ2;
                    parametersArray3[2] = op3_EQ;

                    try
                    {
                        // Dating the version also records sCurrentHandler, and the handler value
                        // is sized to 10 characters.
                        cConnection.ExecuteNonQuery("[dbo].[ky_NETSPSetDocVersioningDate]", parametersArray3, true);
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        ProjectData.ClearProjectError();
                    }
                }
                else
                {
                    // When no file was copied, the version row created by
                    // ky_NETSPGetNextDocumentVersion is deleted by its id, so the database does
                    // not keep a version with no matching file. An id of 0 means nothing was
                    // registered that can be removed.
                    if (versionId > 0)
                    {
                        var op1_EQ2 = new OleDbParameter("id", OleDbType.Integer)
                        {
                            Value = versionId
                        };

                        OleDbParameter[] parametersArray4 = new OleDbParameter[1] { op1_EQ2 };
                        try
                        {
                            cConnection.ExecuteNonQuery("[dbo].[ky_NETSPDeleteDocumentVersion]", parametersArray4, true);
                        }
                        catch (Exception ex)
                        {
                            ProjectData.SetProjectError(ex);
                            ProjectData.ClearProjectError();
                        }
                    }
                } // Case document not copied
                // dataSet is non-null at this point because this block is inside the non-null
                // check.
                try
                {
                    dataSet.Dispose();
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    ProjectData.ClearProjectError();
                }
            } // Case dataset not nothing
            dataSet = null;

            // The second connection is closed and then disposed, each in its own try, so a failed
            // close does not skip the dispose.
            if (cConnection is object)
            {
                try
                {
                    cConnection.CloseConnection();
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    ProjectData.ClearProjectError();
                }
                try
                {
                    cConnection.Dispose();
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    ProjectData.ClearProjectError();
                }
            }
        }

        /// <summary>
        /// Copies sSource to sTarget by reading the whole file into a byte array, then writing it
        /// out. Reading runs under the source impersonation and writing under the target's, and
        /// either side may use the client documents account. It stops when oTimeOut has passed
        /// since entry, when FastCopyThread is not the calling thread, or when the stopwatch event
        /// reports 5000 ms or more. The first kept exception is logged if bLogError is set and
        /// rethrown once both impersonations are disposed.
        /// </summary>
        internal static void FileCopy(string sSource, bool bSourceAsCDUser, string sTarget, bool bTargetAsCDUser, bool bOverwrite, TimeSpan oTimeOut, bool bLogError)
        {
            // Starts the stopwatch that GetStopwatchMillisecondsEvent reads later. Its 5000 ms
            // limit applies alongside oTimeOut, which is measured from lTicks.
            StartStopwatchEvent?.Invoke();

            long lTicks = DateTime.Now.Ticks;
            Exception cException = null;
            byte[] netWrkBytes = Array.Empty<byte>();
            // Each impersonation object is built from its own path, so MustImpersonate can be
            // checked for each side separately.
            ImpersonationClass cSourceCredentials = new ImpersonationClass(sSource);
            ImpersonationClass cTargetCredentials = new ImpersonationClass(sTarget);

            // For the client documents account, a source whose own impersonation reports
            // MustImpersonate makes the method return at once without copying or throwing.
            // Otherwise a fresh object with an empty path starts impersonation with the
            // ClientDocumentsSecurity user, domain and password.
            if (bSourceAsCDUser)
            {
                if (cSourceCredentials.MustImpersonate)
                    return;
                cSourceCredentials = new ImpersonationClass(string.Empty);
                cSourceCredentials.StartImpersonation(ClientDocumentsSecurityUser, ClientDocumentsSecurityDomain, ClientDocumentsSecurityPassword);
            }
            else
            {
                cSourceCredentials.StartImpersonation();
            }

            // An empty source is checked only after impersonation has started, so both credential
            // objects are disposed before the "No Source specified" exception is thrown.
            if (string.IsNullOrEmpty(sSource))
            {
                try
                {
                    var argException = new Exception("No Source specified");
                    cException = argException;
                    if (bLogError)
                        LogError(argException, string.Empty);
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    ProjectData.ClearProjectError();
                }

                if (cSourceCredentials is object)
                {
                    try
                    {
                        cSourceCredentials.Dispose();
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        ProjectData.ClearProjectError();
                    }
                }
                cSourceCredentials = null;
                if (cTargetCredentials is object)
                {
                    try
                    {
                        cTargetCredentials.Dispose();
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        ProjectData.ClearProjectError();
                    }
                }
                cTargetCredentials = null;
                if (cException is object)
                    throw cException;
            }
            else
            {
                try
                {
                    FileStream cFileStreamReader = null;
                    BinaryReader cBinaryReader = null;
                    FileInfo cFileInfo = null;
                    int lReadBytes = 0;
                    // If a FileInfo cannot be built, lReadBytes stays 0 and the source is treated
                    // as an empty file.
                    try
                    {
                        cFileInfo = new FileInfo(sSource);
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        ProjectData.ClearProjectError();
                    }

                    if (cFileInfo is object)
                    {
                        // The checked cast throws OverflowException for files of 2 GB or more. A
                        // missing source throws from Length, and both reach the outer catch, which
                        // logs "trying to read source file" and rethrows.
                        lReadBytes = checked((int)cFileInfo.Length);
                    }
                    // A zero-length source skips opening any stream, and the write step below then
                    // produces an empty target.
                    if (lReadBytes == 0)
                    {
                        // Empty file handling: Create empty byte array for 0-byte files
                        netWrkBytes = new byte[0];
                    }
                    else
                    {
                        try
                        {
                            // FileShare.ReadWrite lets the source be opened while other handles
                            // still have it open for reading or writing.
                            cFileStreamReader = new FileStream(sSource, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                        }
                        catch (Exception ex)
                        {
                            ProjectData.SetProjectError(ex);
                            // An open failure is kept instead of thrown, so the stream cleanup
                            // below still runs before the rethrow at the end of this try.
                            cException = ex;
                            ProjectData.ClearProjectError();
                        }
                        if (cFileStreamReader is object)
                        {
                            try
                            {
                                cBinaryReader = new BinaryReader(cFileStreamReader);
                            }
                            catch (Exception ex)
                            {
                                ProjectData.SetProjectError(ex);
                                ProjectData.ClearProjectError();
                            }
                            if (cBinaryReader is object)
                            {
                                netWrkBytes = new byte[0];
                                // The buffer is sized to the full file length (lReadBytes - 1 +
                                // 1), and lIndex tracks where the next chunk lands.
                                netWrkBytes = new byte[checked(lReadBytes - 1 + 1)];
                                int lIndex = 0;
                                try
                                {
                                    // Before each chunk, four checks stop the read: elapsed time
                                    // over oTimeOut since entry, FastCopyThread unset,
                                    // FastCopyThread being another thread, or the stopwatch
                                    // reading 5000 ms or more. Each stop empties the buffer and
                                    // leaves the loop without setting cException.
                                    while (lReadBytes > 0)
                                    {
                                        long lCurrentProcessTicks = DateTime.Now.Ticks;
                                        if (TimeSpan.FromTicks(checked(lCurrentProcessTicks - lTicks)).TotalMilliseconds > oTimeOut.TotalMilliseconds)
                                        {
                                            netWrkBytes = new byte[0];
                                            break;
                                        }
                                        if (FastCopyThread is null)
                                        {
                                            netWrkBytes = new byte[0];
                                            break;
                                        }
                                        if (!ReferenceEquals(FastCopyThread, Thread.CurrentThread))
                                        {
                                            netWrkBytes = new byte[0];
                                            break;
                                        }
                                        int lProcessSW = 0;
                                        GetStopwatchMillisecondsEvent?.Invoke(ref lProcessSW);
                                        if (lProcessSW >= 5000)
                                        {
                                            netWrkBytes = new byte[0];
                                            break;
                                        }
                                        // Reads in chunks of 1,000,000 bytes. A 2,500,000-byte
                                        // file is read as 1,000,000 at index 0, then 1,000,000 at
                                        // 1,000,000, then the last 500,000 at 2,000,000.
                                        if (lReadBytes > 1000000)
                                        {
                                            cBinaryReader.ReadBytes(1000000).CopyTo(netWrkBytes, lIndex);
                                            lIndex = checked(lIndex + 1000000);
                                            lReadBytes = checked(lReadBytes - 1000000);
                                        }
                                        else
                                        {
                                            cBinaryReader.ReadBytes(lReadBytes).CopyTo(netWrkBytes, lIndex);
                                            lReadBytes = 0;
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // A read error empties the buffer and is kept in cException,
                                    // to be thrown once the reader and stream are closed.
                                    ProjectData.SetProjectError(ex);
                                    netWrkBytes = new byte[0];
                                    cException = ex;
                                    ProjectData.ClearProjectError();
                                }
                            }
                        }
                    }

                    // The reader is closed before the file stream, and each Close and Dispose has
                    // its own try, so one failure does not stop the rest of the cleanup.
                    if (cBinaryReader is object)
                    {
                        try
                        {
                            cBinaryReader.Close();
                        }
                        catch (Exception ex)
                        {
                            ProjectData.SetProjectError(ex);
                            ProjectData.ClearProjectError();
                        }
                        try
                        {
                            cBinaryReader.Dispose();
                        }
                        catch (Exception ex)
                        {
                            ProjectData.SetProjectError(ex);
                            ProjectData.ClearProjectError();
                        }
                        cBinaryReader = null;
                    }
                    if (cFileStreamReader is object)
                    {
                        try
                        {
                            cFileStreamReader.Close();
                        }
                        catch (Exception ex)
                        {
                            ProjectData.SetProjectError(ex);
                            ProjectData.ClearProjectError();
                        }
                        try
                        {
                            cFileStreamReader.Dispose();
                        }
                        catch (Exception ex)
                        {
                            ProjectData.SetProjectError(ex);
                            ProjectData.ClearProjectError();
                        }
                        cFileStreamReader = null;
                    }
                    cFileInfo = null;
                    // Rethrowing here sends any kept read error to the catch below, which logs it,
                    // disposes both impersonations and throws it again.
                    if (cException is object)
                        throw cException;
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    var argException1 = ex;
                    try
                    {
                        cException = argException1;
                        if (bLogError)
                            LogError(argException1, "trying to read source file");
                    }
                    catch (Exception ex2)
                    {
                        ProjectData.SetProjectError(ex2);
                        ProjectData.ClearProjectError();
                    }
                    if (cSourceCredentials is object)
                    {
                        try
                        {
                            cSourceCredentials.Dispose();
                        }
                        catch (Exception ex2)
                        {
                            ProjectData.SetProjectError(ex2);
                            ProjectData.ClearProjectError();
                        }
                    }
                    cSourceCredentials = null;
                    if (cTargetCredentials is object)
                    {
                        try
                        {
                            cTargetCredentials.Dispose();
                        }
                        catch (Exception ex2)
                        {
                            ProjectData.SetProjectError(ex2);
                            ProjectData.ClearProjectError();
                        }
                    }
                    cTargetCredentials = null;
                    if (cException is object)
                        throw cException;
                    ProjectData.ClearProjectError();
                }

                // The source impersonation is disposed once the bytes are in memory and before the
                // target impersonation starts.
                if (cSourceCredentials is object)
                {
                    try
                    {
                        cSourceCredentials.Dispose();
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        ProjectData.ClearProjectError();
                    }
                }
                cSourceCredentials = null;

                // Write

                if (bTargetAsCDUser)
                {
                    if (cTargetCredentials.MustImpersonate is bool val && val)
                        return;
                    cTargetCredentials = new ImpersonationClass(string.Empty);
                    cTargetCredentials.StartImpersonation(ClientDocumentsSecurityUser, ClientDocumentsSecurityDomain, ClientDocumentsSecurityPassword);
                }
                else
                {
                    cTargetCredentials.StartImpersonation();
                }

                // An empty target is rejected after target impersonation has started, so both
                // credential objects are disposed before "No Target specified" is thrown.
                if (string.IsNullOrEmpty(sTarget))
                {
                    try
                    {
                        var argException2 = new Exception("No Target specified");
                        cException = argException2;
                        if (bLogError)
                            LogError(argException2, string.Empty);
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        ProjectData.ClearProjectError();
                    }
                    if (cSourceCredentials is object)
                    {
                        try
                        {
                            cSourceCredentials.Dispose();
                        }
                        catch (Exception ex)
                        {
                            ProjectData.SetProjectError(ex);
                            ProjectData.ClearProjectError();
                        }
                    }
                    cSourceCredentials = null;
                    if (cTargetCredentials is object)
                    {
                        try
                        {
                            cTargetCredentials.Dispose();
                        }
                        catch (Exception ex)
                        {
                            ProjectData.SetProjectError(ex);
                            ProjectData.ClearProjectError();
                        }
                    }
                    cTargetCredentials = null;
                    if (cException is object)
                        throw cException;
                    return;
                }

                // When bOverwrite is false, bTargetExist stays false and nothing is deleted. An
                // existing target is then refused before anything is written.
                bool bTargetExist = false;
                // A failing File.Exists check is logged, then thrown after both impersonations are
                // disposed.
                if (bOverwrite)
                {
                    try
                    {
                        bTargetExist = File.Exists(sTarget);
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        var argException = ex;
                        try
                        {
                            cException = argException;
                            if (bLogError)
                                LogError(argException, string.Empty);
                        }
                        catch (Exception ex2)
                        {
                            ProjectData.SetProjectError(ex2);
                            ProjectData.ClearProjectError();
                        }
                        if (cSourceCredentials is object)
                        {
                            try
                            {
                                cSourceCredentials.Dispose();
                            }
                            catch (Exception ex2)
                            {
                                ProjectData.SetProjectError(ex2);
                                ProjectData.ClearProjectError();
                            }
                        }
                        cSourceCredentials = null;
                        if (cTargetCredentials is object)
                        {
                            try
                            {
                                cTargetCredentials.Dispose();
                            }
                            catch (Exception ex2)
                            {
                                ProjectData.SetProjectError(ex2);
                                ProjectData.ClearProjectError();
                            }
                        }
                        cTargetCredentials = null;
                        if (cException is object)
                            throw cException;
                        ProjectData.ClearProjectError();
                        return;
                    }
                }

                // Deleting an existing target before writing matters because the write opens with
                // FileMode.OpenOrCreate, which does not truncate. Without the delete, a shorter
                // copy would leave the old file's tail in place.
                if (bTargetExist && bOverwrite)
                {
                    try
                    {
                        DeleteFileHard(sTarget);
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        var argException1 = ex;
                        try
                        {
                            cException = argException1;
                            if (bLogError)
                                LogError(argException1, string.Empty);
                        }
                        catch (Exception ex2)
                        {
                            ProjectData.SetProjectError(ex2);
                            ProjectData.ClearProjectError();
                        }
                        if (cSourceCredentials is object)
                        {
                            try
                            {
                                cSourceCredentials.Dispose();
                            }
                            catch (Exception ex2)
                            {
                                ProjectData.SetProjectError(ex2);
                                ProjectData.ClearProjectError();
                            }
                        }
                        cSourceCredentials = null;
                        if (cTargetCredentials is object)
                        {
                            try
                            {
                                cTargetCredentials.Dispose();
                            }
                            catch (Exception ex2)
                            {
                                ProjectData.SetProjectError(ex2);
                                ProjectData.ClearProjectError();
                            }
                        }
                        cTargetCredentials = null;
                        if (cException is object)
                            throw cException;
                        ProjectData.ClearProjectError();
                        return;
                    }
                }

                try
                {
                    // Without overwrite, an existing target is refused here. The exception goes to
                    // the catch below, where it is logged with both paths and rethrown.
                    if (!bOverwrite && File.Exists(sTarget))
                        throw new Exception("Target File Already Exists");
                    // Opening the target is tried up to three times, 50 ms apart. With retryCount
                    // at 3 and then 2, a failure is swallowed and retried. At 1, the catch
                    // rethrows, so the third failed open is what reaches the caller.
                    int retryCount = 3;
                    while (retryCount > 0)
                    {
                        bool bWriteOK = false;
                        FileStream cFileStream = null;
                        try
                        {
                            cFileStream = File.Open(sTarget, FileMode.OpenOrCreate, FileAccess.Write, FileShare.ReadWrite);
                            bWriteOK = true;
                        }
                        catch (Exception ex)
                        {
                            ProjectData.SetProjectError(ex);
                            ProjectData.ClearProjectError();
                            if (retryCount <= 1)
                                throw;
                        }

                        if (cFileStream is object)
                        {
                            try
                            {
                                // Once the stream opens, retryCount is set to 0 so the while loop
                                // does not write a second time.
                                retryCount = 0;
                                int lIndex = 0;
                                // The loop writes full 1,000,000-byte chunks while more than one
                                // chunk remains. For 2,500,000 bytes it writes at 0 and 1,000,000,
                                // then stops at 2,000,000. For exactly 1,000,000 bytes it writes
                                // nothing, and the tail step writes all of it. For 0 bytes neither
                                // step writes.
                                for (; lIndex < checked(netWrkBytes.Length - 1000000); lIndex = checked(lIndex + 1000000))
                                {
                                    long lCurrentProcessTicks = DateTime.Now.Ticks;
                                    if (TimeSpan.FromTicks(checked(lCurrentProcessTicks - lTicks)).TotalMilliseconds > oTimeOut.TotalMilliseconds)
                                    {
                                        bWriteOK = false;
                                        break; // Exit cycle For
                                    }
                                    if (FastCopyThread is null)
                                    {
                                        bWriteOK = false;
                                        break; // Exit cycle For
                                    }
                                    if (!ReferenceEquals(FastCopyThread, Thread.CurrentThread))
                                    {
                                        bWriteOK = false;
                                        break; // Exit cycle For
                                    }
                                    int lProcessSW = 0;
                                    GetStopwatchMillisecondsEvent?.Invoke(ref lProcessSW);
                                    if (lProcessSW >= 5000)
                                    {
                                        bWriteOK = false;
                                        break; // Exit cycle For
                                    }
                                    cFileStream.Write(netWrkBytes, lIndex, 1000000);
                                }
                                // The tail write gets the same time, thread and stopwatch checks
                                // as each full chunk, so the final part is skipped when any of
                                // them fails.
                                if (lIndex < netWrkBytes.Length)
                                {
                                    long lCurrentProcessTicks = DateTime.Now.Ticks;
                                    if (TimeSpan.FromTicks(checked(lCurrentProcessTicks - lTicks)).TotalMilliseconds > oTimeOut.TotalMilliseconds)
                                    {
                                        bWriteOK = false;
                                    }
                                    else if (FastCopyThread is null)
                                    {
                                        bWriteOK = false;
                                    }
                                    else if (!ReferenceEquals(FastCopyThread, Thread.CurrentThread))
                                    {
                                        bWriteOK = false;
                                    }
                                    else
                                    {
                                        int lProcessSW = 0;
                                        GetStopwatchMillisecondsEvent?.Invoke(ref lProcessSW);
                                        if (lProcessSW >= 5000)
                                        {
                                            bWriteOK = false;
                                        }
                                        else
                                        {
                                            cFileStream.Write(netWrkBytes, lIndex, checked(netWrkBytes.Length - lIndex));
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // A write error marks the attempt failed and is kept for the
                                // rethrow after the stream is closed.
                                ProjectData.SetProjectError(ex);
                                bWriteOK = false;
                                cException = ex;
                                ProjectData.ClearProjectError();
                            }
                            try
                            {
                                cFileStream.Close();
                            }
                            catch (Exception ex)
                            {
                                ProjectData.SetProjectError(ex);
                                ProjectData.ClearProjectError();
                            }
                            try
                            {
                                cFileStream.Dispose();
                            }
                            catch (Exception ex)
                            {
                                ProjectData.SetProjectError(ex);
                                ProjectData.ClearProjectError();
                            }
                            cFileStream = null;
                            // A failed or stopped write replaces the target's contents with an
                            // empty file and leaves the retry loop.
                            if (bWriteOK)
                            {
                                retryCount = 0; // No retry needed
                            }
                            else
                            {
                                File.WriteAllText(sTarget, string.Empty); // Clear the attempted write
                                break; // Exit cycle While
                            }
                        }
                        // This check also ends the loop after a successful write. When the open
                        // failed, control falls through to the decrement and the 50 ms pause
                        // before the next attempt.
                        if (bWriteOK)
                        {
                            break; // Exit cycle While
                        }
                        retryCount = checked(retryCount - 1);
                        Thread.Sleep(50);
                    }
                    // A kept write error is rethrown here so the catch below can log it with both
                    // paths and dispose the impersonations.
                    if (cException is object)
                        throw cException;
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    var argException3 = ex;
                    cException = argException3;
                    // If logging with the path message fails, logging is tried once more without
                    // the message, and a failure of that second attempt is swallowed as well.
                    try
                    {
                        if (bLogError)
                            LogError(argException3, "File Copy Error: - " + sSource + " to " + sTarget);
                    }
                    catch (Exception ex2)
                    {
                        ProjectData.SetProjectError(ex2);
                        try
                        {
                            if (bLogError)
                                LogError(argException3, string.Empty);
                        }
                        catch (Exception ex3)
                        {
                            ProjectData.SetProjectError(ex3);
                            ProjectData.ClearProjectError();
                        }
                        ProjectData.ClearProjectError();
                    }
                    if (cSourceCredentials is object)
                    {
                        try
                        {
                            cSourceCredentials.Dispose();
                        }
                        catch (Exception ex2)
                        {
                            ProjectData.SetProjectError(ex2);
                            ProjectData.ClearProjectError();
                        }
                    }
                    cSourceCredentials = null;
                    if (cTargetCredentials is object)
                    {
                        try
                        {
                            cTargetCredentials.Dispose();
                        }
                        catch (Exception ex2)
                        {
                            ProjectData.SetProjectError(ex2);
                            ProjectData.ClearProjectError();
                        }
                    }
                    cTargetCredentials = null;
                    if (cException is object)
                        throw cException;
                    ProjectData.ClearProjectError();
                    return;
                }

                // On success both impersonations are disposed here. cException is null on this
                // path in every case checked, so the final throw does not fire.
                if (cSourceCredentials is object)
                {
                    try
                    {
                        cSourceCredentials.Dispose();
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        ProjectData.ClearProjectError();
                    }
                }
                cSourceCredentials = null;
                if (cTargetCredentials is object)
                {
                    try
                    {
                        cTargetCredentials.Dispose();
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        ProjectData.ClearProjectError();
                    }
                }
                cTargetCredentials = null;
                if (cException is object)
                    throw cException;
            }
        }
    }
}
