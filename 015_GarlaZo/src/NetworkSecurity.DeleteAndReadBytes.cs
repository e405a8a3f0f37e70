/*
 * Resolves stored documents by track reference and version so it can extract their text, deletes
 * them from Azure Blob Storage or from disk, and reads file bytes, with local file access done
 * under impersonation. FileText and the five-argument DeleteFileHard both call the
 * ky_NETSPGetAzureDATInfo procedure and build the same blob name from its first row:
 * MatterUniqueID\TrackReference, plus an _V suffix for a non-current version, plus the source
 * file's extension. FileText downloads that blob into a temp folder, uploading it from the local
 * FilePath and downloading again when the first download fails. It passes the copy to the string
 * overload of FileText and then removes the copy in its finally block through DeleteFileHard. The
 * local-file methods follow one pattern: start impersonation, keep any exception, dispose the
 * impersonation, then throw the kept exception.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;
using GalvoNix;
using KHAzureFunctions;
using Microsoft.VisualBasic.CompilerServices;
using VelteTix.EvlavelIntegration;

namespace GarlaZo
{
    public partial class NetworkSecurity
    {
        /// <summary>
        /// Returns extracted text for one version of a tracked document, or an empty string when
        /// any step fails, because every exception in the body is caught and swallowed. Whether the
        /// looked-up row is current or older decides which blob container is used for download and
        /// upload.
        /// </summary>
        public static string FileText(int nSourceTrackReference, int nSourceVersion)
        {
            // Set when the looked-up row is not the current version. It switches both downloads
            // and the upload to the versions container.
            bool bIsPreviousVersion = false;
            // Temp copies are written to an ExtractText subfolder of the global temp path.
            string sTempFolder = Globals.EvlavelTempFolderPath;
            sTempFolder = Path.Combine(sTempFolder, "ExtractText");
            if (!Directory.Exists(sTempFolder))
            {
                try
                {
                    Directory.CreateDirectory(sTempFolder);
                }
                catch
                {
                }
                // If the folder still does not exist after the creation attempt, there is nowhere
                // to download to, so the method gives up before it opens a database connection.
                if (!Directory.Exists(sTempFolder))
                    return string.Empty;
                try
                {
                    // The folder is cleared only right after it has been created. An existing
                    // folder keeps its contents, and each call removes only its own temp copy in
                    // the finally block.
                    Globals.ClearFolder(sTempFolder, false);
                }
                catch
                {
                }
            }
            // A zero track reference yields empty text. The temp folder check above has already
            // run by this point.
            if (nSourceTrackReference == 0)
                return string.Empty;
            string sSourceAreaPath = string.Empty;
            string sAzureFileName = string.Empty;
            string sSourcePath = string.Empty;
            string sType = string.Empty;
            // These are the same two parameters that DeleteFileHard sends to the same procedure,
            // so both methods see the same row for a given track reference and version.
            OleDbParameter[] oParams = new[]
            {
                new OleDbParameter("TrackReference", OleDbType.Integer) {Value = nSourceTrackReference},
                new OleDbParameter("Version", OleDbType.Integer) {Value = nSourceVersion}
            };
            KHData oKHD = null;
            DataSet dsPath = null;
            try
            {
                try
                {
                    oKHD = GetKHD();
                }
                catch
                {
                }
                // A failed connection lookup returns empty text here. oKHD is null, so the finally
                // block has nothing to dispose yet.
                if (oKHD is null)
                    return string.Empty;
                try
                {
                    // If the procedure call fails, dsPath stays null and sType stays empty. The
                    // method then reaches the blob sections with blank paths and ends with an
                    // empty result.
                    dsPath = oKHD.FillDataSetWithoutTransaction("[dbo].[ky_NETSPGetAzureDATInfo]", oParams, false);
                }
                catch
                {
                }
                if (dsPath != null)
                {
                    if (dsPath.Tables != null)
                    {
                        if (dsPath.Tables.Count > 0)
                        {
                            if (dsPath.Tables[0].Rows != null)
                            {
                                if (dsPath.Tables[0].Rows.Count > 0)
                                {
                                    // Only the first row of the first table is read; any further
                                    // rows are ignored.
                                    DataRow oRow = dsPath.Tables[0].Rows[0];
                                    sSourcePath = oRow["FilePath"].ToString().Trim();
                                    // The area path is matter\track. For example, MatterUniqueID
                                    // 57 and TrackReference 1203 give "57\1203" before the
                                    // extension is added.
                                    sSourceAreaPath = oRow["MatterUniqueID"].ToString().Trim() + "\\" + oRow["TrackReference"].ToString().Trim();
                                    sType = oRow["Type"].ToString().Trim().ToLower();
                                    if (Conversions.ToBoolean(oRow["IsCurrent"]))
                                    {
                                        // A current version takes the extension of FilePath. With
                                        // FilePath ending in report.docx, the example becomes
                                        // "57\1203.docx".
                                        sSourceAreaPath += Path.GetExtension(sSourcePath);
                                    }
                                    else
                                    {
                                        // An older version inserts _V and the retrieved version
                                        // number before the extension. RetrievedVersion 2 gives
                                        // "57\1203_V2.docx".
                                        sSourceAreaPath = sSourceAreaPath + "_V" + oRow["RetrievedVersion"].ToString().Trim() + Path.GetExtension(sSourcePath);
                                        bIsPreviousVersion = true;
                                    }
                                    // Backslashes become underscores, so "57\1203_V2.docx" turns
                                    // into the flat temp file name "57_1203_V2.docx" directly
                                    // inside ExtractText.
                                    sAzureFileName = sSourceAreaPath.Replace("\\", "_");
                                    oRow = null;
                                }
                            }
                        }
                    }

                    try
                    {
                        // The DataSet is disposed and nulled here so that the finally block does
                        // not dispose it a second time.
                        dsPath.Dispose();
                    }
                    catch
                    {
                    }

                    dsPath = null;
                }

                try
                {
                    // The connection is released as soon as the row has been read. Nulling it
                    // below keeps the finally block from disposing it again.
                    oKHD.Dispose();
                }
                catch
                {
                }

                oKHD = null;

                // Azure
                if (!string.IsNullOrEmpty(sType))
                {
                    // sType was lower-cased above, so this binary comparison matches "fol" in any
                    // casing. Rows of that type never produce text.
                    if (Operators.CompareString(sType, "fol", false) != 0)
                    {
                        if (Globals.UseAzureBlobStorage)
                        {
                            // Without an area path there is no blob name, so nothing can be
                            // downloaded.
                            if (string.IsNullOrEmpty(sSourceAreaPath))
                                return string.Empty;
                            // Current versions are read from the client folder container and older
                            // ones from the versions container. The copy goes into sTempFolder
                            // under the flattened name.
                            var oResult = bIsPreviousVersion
                                ? AzureFunctions.DownloadDocumentFromAzureIfNewer(sSourceAreaPath, Globals.AzureBlobStorageClientVersionsFolder, sTempFolder, sAzureFileName)
                                : AzureFunctions.DownloadDocumentFromAzureIfNewer(sSourceAreaPath, Globals.AzureBlobStorageClientFolder, sTempFolder, sAzureFileName);
                            // On success the text comes from the temp copy. The finally block
                            // deletes that copy only after this return expression has been
                            // evaluated, so the read always happens first.
                            if (oResult.ErrorCode == AzureResult.AzureResultCode.Success)
                                return FileText(Path.Combine(sTempFolder, sAzureFileName));
                        }
                    }
                }

                // standalone File
                if (!string.IsNullOrEmpty(sType))
                {
                    if (Operators.CompareString(sType, "fol", false) != 0)
                    {
                        // This point is reached when blob storage is off or the first download did
                        // not succeed. In both cases the local source file must exist, because it
                        // is either read directly or uploaded next.
                        if (!FileExists(sSourcePath))
                            return string.Empty;
                        // Without blob storage the file is read in place, and no temp copy is
                        // made.
                        if (!Globals.UseAzureBlobStorage)
                            return FileText(sSourcePath);
                    }
                    else
                    {
                        // Rows of type "fol" return empty here as well, whether or not blob
                        // storage is on.
                        return string.Empty;
                    }
                }

                // This point is reached with blob storage on after a failed first download, or
                // with an empty type. The local file is uploaded so that the second download below
                // can find the blob.
                if (Globals.UseAzureBlobStorage)
                {
                    try
                    {
                        AzureResult oResult;
                        if (bIsPreviousVersion)
                        {
                            // Older versions are uploaded to the versions container without
                            // metadata. Current ones carry the metadata gathered for the track
                            // reference with version 0.
                            oResult = AzureFunctions.UploadDocumentToAzure(sSourcePath, sSourceAreaPath, Globals.AzureBlobStorageClientVersionsFolder);
                        }
                        else
                        {
                            var oMeta = GetAllFileMetadata(nSourceTrackReference, 0);
                            oResult = AzureFunctions.UploadDocumentToAzure(sSourcePath, sSourceAreaPath, Globals.AzureBlobStorageClientFolder, oMeta);
                        }

                        // Azure Doc
                        if (!string.IsNullOrEmpty(sType))
                        {
                            if (Operators.CompareString(sType, "fol", false) != 0)
                            {
                                if (string.IsNullOrEmpty(sSourceAreaPath))
                                    return string.Empty;
                                // This is the same download as above, tried once more after the
                                // upload. A failure here, or any exception in this block, leads to
                                // the empty result.
                                oResult = bIsPreviousVersion
                                    ? AzureFunctions.DownloadDocumentFromAzureIfNewer(sSourceAreaPath, Globals.AzureBlobStorageClientVersionsFolder, sTempFolder, sAzureFileName)
                                    : AzureFunctions.DownloadDocumentFromAzureIfNewer(sSourceAreaPath, Globals.AzureBlobStorageClientFolder, sTempFolder, sAzureFileName);
                                if (oResult.ErrorCode == AzureResult.AzureResultCode.Success)
                                    return FileText(Path.Combine(sTempFolder, sAzureFileName));
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }
            finally
            {
                // Cleans up whatever is still open when an early return or an exception skipped
                // the disposals above.
                if (dsPath != null)
                {
                    try
                    {
                        dsPath.Dispose();
                    }
                    catch
                    {
                    }

                    dsPath = null;
                }

                if (oKHD != null)
                {
                    try
                    {
                        oKHD.Dispose();
                    }
                    catch
                    {
                    }

                    oKHD = null;
                }

                // delete the temp file
                if (!string.IsNullOrEmpty(sAzureFileName))
                {
                    try
                    {
                        // DeleteFileHard(string) passes a zero track reference, so it skips the
                        // blob lookup and deletes only this local temp file. Its errors are
                        // swallowed here.
                        string sTempFile = Path.Combine(sTempFolder, sAzureFileName);
                        if (File.Exists(sTempFile))
                            DeleteFileHard(sTempFile);
                    }
                    catch
                    {
                    }
                }
            }

            // Every path that did not already return text ends here with an empty string.
            return string.Empty;
        }

        /// <summary>
        /// These overloads fill the missing arguments with zeros, and the one-argument forms turn
        /// error logging on. A zero track reference skips the blob lookup and deletes only the
        /// local path.
        /// </summary>
        public static void DeleteFileHard(string sSource)
        {
            DeleteFileHard(0, 0, 0, sSource, true);
        }

        public static void DeleteFileHard(string sSource, bool bLogError)
        {
            DeleteFileHard(0, 0, 0, sSource, bLogError);
        }

        /// <summary>
        /// With no original matter ID supplied, the blob name uses the matter ID from the database
        /// row.
        /// </summary>
        public static void DeleteFileHard(int nTrackReference, int nVersion, string sPath)
        {
            DeleteFileHard(0, nTrackReference, nVersion, sPath, true);
        }

        public static void DeleteFileHard(int nTrackReference, int nVersion, string sPath, bool bLogError)
        {
            DeleteFileHard(0, nTrackReference, nVersion, sPath, bLogError);
        }

        /// <summary>
        /// Deletes a tracked document from blob storage when storage is on and a track reference is
        /// given; otherwise it deletes the local file at sPath. A non-zero nOriginalMatterID
        /// replaces the row's MatterUniqueID as the first segment of the blob name. For example, 88
        /// with TrackReference 1203 gives "88\1203.docx".
        /// </summary>
        public static void DeleteFileHard(int nOriginalMatterID, int nTrackReference, int nVersion, string sPath, bool bLogError)
        {
            bool bIsPreviousVersion = false;
            string sSourceAreaPath = string.Empty;
            string sSourcePath = string.Empty;
            string sType = string.Empty;
            // Both conditions are required for the blob branch. Otherwise the method goes straight
            // to the local delete below.
            if (nTrackReference != 0  && Globals.UseAzureBlobStorage)
            {
                OleDbParameter[] oParams = new[]
                {
                    new OleDbParameter("TrackReference", OleDbType.Integer) {Value = nTrackReference},
                    new OleDbParameter("Version", OleDbType.Integer) {Value = nVersion}
                };
                KHData oKHD = null;
                try
                {
                    oKHD = GetKHD();
                }
                catch
                {
                }

                // Without a connection nothing is deleted, not even the local file.
                if (oKHD is null)
                    return;

                DataSet dsPath = null;
                try
                {
                    dsPath = oKHD.FillDataSetWithoutTransaction("[dbo].[ky_NETSPGetAzureDATInfo]", oParams, false);
                }
                catch
                {
                }

                if (dsPath != null)
                {
                    if (dsPath.Tables != null)
                    {
                        if (dsPath.Tables.Count > 0)
                        {
                            if (dsPath.Tables[0].Rows != null)
                            {
                                if (dsPath.Tables[0].Rows.Count > 0)
                                {
                                    DataRow oRow = dsPath.Tables[0].Rows[0];
                                    sSourcePath = oRow["FilePath"].ToString().Trim();
                                    // The matter segment comes from nOriginalMatterID when it is
                                    // non-zero, and from the row otherwise. The track segment
                                    // always comes from the row.
                                    sSourceAreaPath = nOriginalMatterID == 0
                                        ? oRow["MatterUniqueID"].ToString().Trim() + "\\" + oRow["TrackReference"].ToString().Trim()
                                        : nOriginalMatterID.ToString().Trim() + "\\" + oRow["TrackReference"].ToString().Trim();
                                    sType = oRow["Type"].ToString().Trim().ToLower();
                                    // Only a call for the current version with nVersion 0
                                    // cascades. The recursive calls below pass a non-zero version,
                                    // so they take the other branches and never repeat the
                                    // cascade.
                                    if (Conversions.ToBoolean(oRow["IsCurrent"]) && nVersion == 0)
                                    {
                                        sSourceAreaPath += Path.GetExtension(sSourcePath);
                                        // The loop counts down from RetrievedVersion and deletes
                                        // each lower version through a recursive call. For
                                        // example, 3 gives calls for version 2 and then version 1,
                                        // and 1 or less gives no calls. A failure in one version
                                        // is swallowed so that the rest still run.
                                        int nIndex = Conversions.ToInteger(oRow["RetrievedVersion"]);
                                        while (nIndex > 1)
                                        {
                                            nIndex--;
                                            try
                                            {
                                                DeleteFileHard(nOriginalMatterID, nTrackReference, nIndex, sPath, bLogError);
                                            }
                                            catch
                                            {
                                            }
                                        }

                                        // Page images are stored under matter\track\ in the mirror
                                        // container. This path takes the track from the
                                        // nTrackReference argument rather than from the row.
                                        string sArea = nOriginalMatterID == 0
                                            ? oRow["MatterUniqueID"].ToString().Trim() + "\\"
                                            : nOriginalMatterID.ToString().Trim() + "\\";
                                        sArea += nTrackReference.ToString().Trim() + "\\";
                                        int nImgIndex = 1;
                                        // Page numbers are padded to four digits by adding 10000
                                        // and dropping the first character. For example, page 1
                                        // gives "10001", then "0001", then Page_0001.png. This
                                        // holds for pages 1 to 9999.
                                        string sCheckPath = sArea + "Page_" + (10000 + nImgIndex).ToString().Substring(1) + ".png";
                                        // Pages are deleted in order until the first number that
                                        // does not report as existing, so a missing page ends the
                                        // sweep even if later pages exist.
                                        while (AzureFunctions.DocumentExistsInAzure(sCheckPath, Globals.AzureBlobStorageBriefMirrors).ErrorCode == AzureResult.AzureResultCode.Success)
                                        {
                                            // Each delete is retried up to 10 more times, 200 ms
                                            // apart, for at most 11 attempts and about 2 seconds
                                            // of waiting. The page index then moves on whatever
                                            // the last result was.
                                            int nRetry = 10;
                                            var oResult = AzureFunctions.DeleteAzureDocument(sCheckPath, Globals.AzureBlobStorageBriefMirrors);
                                            while (nRetry > 0 && oResult.ErrorCode != AzureResult.AzureResultCode.Success)
                                            {
                                                nRetry--;
                                                Thread.Sleep(200);
                                                oResult = AzureFunctions.DeleteAzureDocument(sCheckPath, Globals.AzureBlobStorageBriefMirrors);
                                            }
                                            nImgIndex++;
                                            sCheckPath = sArea + "Page_" + (10000 + nImgIndex).ToString().Substring(1) + ".png";
                                        }
                                    }
                                    else if (Conversions.ToBoolean(oRow["IsCurrent"]))
                                    {
                                        sSourceAreaPath += Path.GetExtension(sSourcePath);
                                    }
                                    else
                                    {
                                        // Older versions use the same _V naming as FileText. With
                                        // nOriginalMatterID 88 and RetrievedVersion 2 the name is
                                        // "88\1203_V2.docx".
                                        sSourceAreaPath = sSourceAreaPath + "_V" + oRow["RetrievedVersion"].ToString().Trim() + Path.GetExtension(sSourcePath);
                                        bIsPreviousVersion = true;
                                    }
                                    oRow = null;
                                }
                            }
                        }
                    }

                    try
                    {
                        dsPath.Dispose();
                    }
                    catch
                    {
                    }

                    dsPath = null;
                }

                try
                {
                    oKHD.Dispose();
                }
                catch
                {
                }

                oKHD = null;
                // Type "fol", or an empty type when no row was found, falls through to the local
                // delete. Any other type is handled only in blob storage and returns without
                // touching sPath.
                if (!string.IsNullOrEmpty(sType))
                {
                    if (Operators.CompareString(sType, "fol", false) != 0)
                    {
                        if (string.IsNullOrEmpty(sSourceAreaPath))
                            return;

                        if (bIsPreviousVersion)
                        {
                            // The existence check comes first. If it does not report success, no
                            // delete is attempted.
                            var oResult = AzureFunctions.DocumentExistsInAzure(sSourceAreaPath, Globals.AzureBlobStorageClientVersionsFolder);
                            if (oResult.ErrorCode == AzureResult.AzureResultCode.Success)
                            {
                                int nRetry = 10;
                                oResult = AzureFunctions.DeleteAzureDocument(sSourceAreaPath, Globals.AzureBlobStorageClientVersionsFolder);
                                while (nRetry > 0 && oResult.ErrorCode != AzureResult.AzureResultCode.Success)
                                {
                                    nRetry--;
                                    Thread.Sleep(200);
                                    oResult = AzureFunctions.DeleteAzureDocument(sSourceAreaPath, Globals.AzureBlobStorageClientVersionsFolder);
                                }
                            }
                        }
                        else
                        {
                            // Current versions use the client folder container, with the same
                            // existence check and the same retry count and delay as above.
                            int nRetry = 10;
                            var oResult = AzureFunctions.DocumentExistsInAzure(sSourceAreaPath, Globals.AzureBlobStorageClientFolder);
                            if (oResult.ErrorCode == AzureResult.AzureResultCode.Success)
                            {
                                oResult = AzureFunctions.DeleteAzureDocument(sSourceAreaPath, Globals.AzureBlobStorageClientFolder);
                                while (nRetry > 0 && oResult.ErrorCode != AzureResult.AzureResultCode.Success)
                                {
                                    nRetry--;
                                    Thread.Sleep(200);
                                    oResult = AzureFunctions.DeleteAzureDocument(sSourceAreaPath, Globals.AzureBlobStorageClientFolder);
                                }
                            }
                        }
                        // Blob-backed documents stop here, so the file at sPath is left in place.
                        return;
                    }
                }
            }

            // Local deletion starts here. Any error is kept in this variable and thrown only after
            // the impersonation has been disposed.
            Exception exception = null;
            var oImpersonateClass = new ImpersonationClass(sPath);
            // Impersonation is built from the path and started before the empty-path check below.
            oImpersonateClass.StartImpersonation();
            // An empty path is logged when bLogError is set and is always thrown as an exception,
            // because the variable is assigned before the logging call.
            if (string.IsNullOrEmpty(sPath))
            {
                try
                {
                    Exception ex = new Exception("No path specified");
                    exception = ex;
                    if (bLogError)
                        LogError(ex);
                }
                catch
                {
                }

                if (oImpersonateClass != null)
                {
                    try
                    {
                        oImpersonateClass.Dispose();
                    }
                    catch
                    {
                    }

                    oImpersonateClass = null;
                }

                if (exception != null)
                    throw exception;
            }
            else
            {
                FileInfo oInfo;
                try
                {
                    // FileInfo rejects a malformed path by throwing. That error is logged and
                    // rethrown rather than being treated as a missing file.
                    oInfo = new FileInfo(sPath);
                }
                catch (Exception ex)
                {
                    // SetProjectError and ClearProjectError record and then reset the Visual Basic
                    // Err state; they do not change the control flow here.
                    ProjectData.SetProjectError(ex);
                    Exception ex2 = ex;
                    try
                    {
                        exception = ex2;
                        if (bLogError)
                            LogError(ex2, "FileExists, New FileInfo: " + sPath);
                    }
                    catch (Exception ex3)
                    {
                        ProjectData.SetProjectError(ex3);
                        try
                        {
                            // If logging with the extra context fails, a plain log of the same
                            // exception is tried. A failure of that second log is ignored.
                            if (bLogError) LogError(ex2);
                        }
                        catch (Exception ex4)
                        {
                            ProjectData.SetProjectError(ex4);
                            ProjectData.ClearProjectError();
                        }

                        ProjectData.ClearProjectError();
                    }

                    if (oImpersonateClass != null)
                    {
                        try
                        {
                            oImpersonateClass.Dispose();
                        }
                        catch (Exception ex5)
                        {
                            ProjectData.SetProjectError(ex5);
                            ProjectData.ClearProjectError();
                        }

                        oImpersonateClass = null;
                    }

                    if (exception != null)
                        throw exception;
                    ProjectData.ClearProjectError();
                    return;
                }

                try
                {
                    // Refresh reloads the file's state so that the Exists check below is current.
                    // An error here is handled like the FileInfo error above.
                    oInfo.Refresh();
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    Exception ex2 = ex;
                    try
                    {
                        exception = ex2;
                        if (bLogError)
                            LogError(ex2, "FileExists, oInfo.Refresh: " + sPath);
                    }
                    catch (Exception ex6)
                    {
                        ProjectData.SetProjectError(ex6);
                        try
                        {
                            if (bLogError)
                                LogError(ex2);
                        }
                        catch (Exception ex7)
                        {
                            ProjectData.SetProjectError(ex7);
                            ProjectData.ClearProjectError();
                        }

                        ProjectData.ClearProjectError();
                    }

                    if (oImpersonateClass != null)
                    {
                        try
                        {
                            oImpersonateClass.Dispose();
                        }
                        catch (Exception ex8)
                        {
                            ProjectData.SetProjectError(ex8);
                            ProjectData.ClearProjectError();
                        }

                        oImpersonateClass = null;
                    }

                    if (exception != null)
                        throw exception;
                    ProjectData.ClearProjectError();
                    return;
                }

                // A missing file is not an error. The method just disposes the impersonation and
                // returns.
                bool bFileExists = false;
                try
                {
                    bFileExists = oInfo.Exists;
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    Exception ex9 = ex;
                    try
                    {
                        exception = ex9;
                        if (bLogError)
                            LogError(ex9, "FileExists: oInfo.Exists - " + sPath);
                    }
                    catch (Exception ex10)
                    {
                        ProjectData.SetProjectError(ex10);
                        try
                        {
                            if (bLogError) LogError(ex9);
                        }
                        catch (Exception ex11)
                        {
                            ProjectData.SetProjectError(ex11);
                            ProjectData.ClearProjectError();
                        }

                        ProjectData.ClearProjectError();
                    }

                    if (oImpersonateClass != null)
                    {
                        try
                        {
                            oImpersonateClass.Dispose();
                        }
                        catch (Exception ex12)
                        {
                            ProjectData.SetProjectError(ex12);
                            ProjectData.ClearProjectError();
                        }

                        oImpersonateClass = null;
                    }

                    if (exception != null)
                        throw exception;
                    ProjectData.ClearProjectError();
                    return;
                }

                oInfo = null;
                if (bFileExists)
                {
                    try
                    {
                        // Attributes such as read-only are cleared first, since File.Delete
                        // refuses read-only files. A failure here is ignored and left for the
                        // delete to report.
                        File.SetAttributes(sPath, FileAttributes.Normal);
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        ProjectData.ClearProjectError();
                    }

                    try
                    {
                        // A file reported as in use is skipped without an error, so the call can
                        // return normally while the file remains.
                        if (!FileIsInUse(sPath))
                            File.Delete(sPath);
                        try
                        {
                            // A sibling folder named after the file plus _mirrorpath is removed as
                            // well, even when the file itself was skipped. Errors from this step
                            // are ignored.
                            if (Directory.Exists(sPath + "_mirrorpath"))
                                DirectoryDelete(sPath + "_mirrorpath", true);
                        }
                        catch (Exception ex)
                        {
                            ProjectData.SetProjectError(ex);
                            ProjectData.ClearProjectError();
                        }
                    }
                    catch (Exception ex)
                    {
                        // Errors from the in-use check or from the delete are kept and thrown
                        // after the impersonation is disposed.
                        ProjectData.SetProjectError(ex);
                        Exception ex13 = ex;
                        exception = ex13;
                        ProjectData.ClearProjectError();
                    }
                }

                if (oImpersonateClass != null)
                {
                    try
                    {
                        oImpersonateClass.Dispose();
                    }
                    catch (Exception ex14)
                    {
                        ProjectData.SetProjectError(ex14);
                        ProjectData.ClearProjectError();
                    }

                    oImpersonateClass = null;
                }

                if (exception != null)
                    throw exception;
            }
        }

        /// <summary>
        /// Delete a file known to be on the client using a different impersonated account.
        /// </summary>
        private static void DeleteFileHardForCDUser(string sPath)
        {
            Exception exception = null;
            ImpersonationClass oImpersonateClass = null;
            oImpersonateClass = new ImpersonationClass(sPath);
            // If the path already calls for impersonation under the default rules, this method
            // does nothing and returns.
            if (oImpersonateClass.MustImpersonate)
            {
                try
                {
                    oImpersonateClass.Dispose();
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    ProjectData.ClearProjectError();
                }

                return;
            }

            try
            {
                oImpersonateClass.Dispose();
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }

            // A fresh ImpersonationClass with an empty path is started with the
            // ClientDocumentsSecurity credentials instead of the account derived from the path.
            oImpersonateClass = new ImpersonationClass(string.Empty);
            oImpersonateClass.StartImpersonation(ClientDocumentsSecurityUser, ClientDocumentsSecurityDomain, ClientDocumentsSecurityPassword);
            // From here the steps match the local part of DeleteFileHard, except that errors are
            // always logged, there is no in-use check and no _mirrorpath folder is removed.
            if (string.IsNullOrEmpty(sPath))
            {
                try
                {
                    Exception ex = new Exception("No path specified");
                    exception = ex;
                    LogError(ex);
                }
                catch (Exception ex2)
                {
                    ProjectData.SetProjectError(ex2);
                    ProjectData.ClearProjectError();
                }

                if (oImpersonateClass != null)
                {
                    try
                    {
                        oImpersonateClass.Dispose();
                    }
                    catch (Exception ex3)
                    {
                        ProjectData.SetProjectError(ex3);
                        ProjectData.ClearProjectError();
                    }

                    oImpersonateClass = null;
                }

                if (exception != null)
                    throw exception;
            }
            else
            {
                FileInfo oInfo;
                try
                {
                    oInfo = new FileInfo(sPath);
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    Exception ex4 = ex;
                    try
                    {
                        exception = ex4;
                        LogError(ex4, "FileExists, New FileInfo: " + sPath);
                    }
                    catch (Exception ex5)
                    {
                        ProjectData.SetProjectError(ex5);
                        try
                        {
                            LogError(ex4);
                        }
                        catch (Exception ex6)
                        {
                            ProjectData.SetProjectError(ex6);
                            ProjectData.ClearProjectError();
                        }

                        ProjectData.ClearProjectError();
                    }

                    if (oImpersonateClass != null)
                    {
                        try
                        {
                            oImpersonateClass.Dispose();
                        }
                        catch (Exception ex7)
                        {
                            ProjectData.SetProjectError(ex7);
                            ProjectData.ClearProjectError();
                        }

                        oImpersonateClass = null;
                    }

                    if (exception != null)
                        throw exception;
                    ProjectData.ClearProjectError();
                    return;
                }

                try
                {
                    oInfo.Refresh();
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    Exception ex8 = ex;
                    try
                    {
                        exception = ex8;
                        LogError(ex8, "FileExists, oInfo.Refresh: " + sPath);
                    }
                    catch (Exception ex9)
                    {
                        ProjectData.SetProjectError(ex9);
                        try
                        {
                            LogError(ex8);
                        }
                        catch (Exception ex10)
                        {
                            ProjectData.SetProjectError(ex10);
                            ProjectData.ClearProjectError();
                        }

                        ProjectData.ClearProjectError();
                    }

                    if (oImpersonateClass != null)
                    {
                        try
                        {
                            oImpersonateClass.Dispose();
                        }
                        catch (Exception ex11)
                        {
                            ProjectData.SetProjectError(ex11);
                            ProjectData.ClearProjectError();
                        }

                        oImpersonateClass = null;
                    }

                    if (exception != null)
                        throw exception;
                    ProjectData.ClearProjectError();
                    return;
                }

                bool bFileExists = false;
                try
                {
                    bFileExists = oInfo.Exists;
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    Exception ex12 = ex;
                    try
                    {
                        exception = ex12;
                        LogError(ex12, "FileExists: oInfo.Exists - " + sPath);
                    }
                    catch (Exception ex13)
                    {
                        ProjectData.SetProjectError(ex13);
                        try
                        {
                            LogError(ex12);
                        }
                        catch (Exception ex14)
                        {
                            ProjectData.SetProjectError(ex14);
                            ProjectData.ClearProjectError();
                        }

                        ProjectData.ClearProjectError();
                    }

                    if (oImpersonateClass != null)
                    {
                        try
                        {
                            oImpersonateClass.Dispose();
                        }
                        catch (Exception ex15)
                        {
                            ProjectData.SetProjectError(ex15);
                            ProjectData.ClearProjectError();
                        }

                        oImpersonateClass = null;
                    }

                    if (exception != null)
                        throw exception;
                    ProjectData.ClearProjectError();
                    return;
                }

                oInfo = null;
                // A missing file is not an error; only the impersonation is released.
                if (bFileExists)
                {
                    try
                    {
                        // Clears attributes such as read-only so that the delete below is not
                        // refused. A failure here is ignored.
                        File.SetAttributes(sPath, FileAttributes.Normal);
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        ProjectData.ClearProjectError();
                    }

                    try
                    {
                        // The file is deleted without checking whether it is in use. Any failure
                        // is thrown after the impersonation ends.
                        File.Delete(sPath);
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        Exception ex16 = ex;
                        exception = ex16;
                        ProjectData.ClearProjectError();
                    }
                }

                if (oImpersonateClass != null)
                {
                    try
                    {
                        oImpersonateClass.Dispose();
                    }
                    catch (Exception ex17)
                    {
                        ProjectData.SetProjectError(ex17);
                        ProjectData.ClearProjectError();
                    }

                    oImpersonateClass = null;
                }

                if (exception != null)
                    throw exception;
            }
        }

        /// <summary>
        /// Returns a byte() of the file.
        /// </summary>
        public static byte[] FileReadAllBytes(string sPath)
        {
            Exception exception = null;
            // The file is read under the impersonation that ImpersonationClass derives from the
            // path, started before the path is checked.
            ImpersonationClass oImpersonateClass = new ImpersonationClass(sPath);
            oImpersonateClass.StartImpersonation();
            // An empty path is logged and then thrown. The logging failure is caught on its own,
            // so the exception is still recorded.
            if (string.IsNullOrEmpty(sPath))
            {
                try
                {
                    Exception ex = new Exception("No path specified");
                    try
                    {
                        LogError(ex);
                    }
                    catch (Exception ex2)
                    {
                        ProjectData.SetProjectError(ex2);
                        ProjectData.ClearProjectError();
                    }

                    exception = ex;
                }
                catch (Exception ex3)
                {
                    ProjectData.SetProjectError(ex3);
                    ProjectData.ClearProjectError();
                }

                if (oImpersonateClass != null)
                {
                    try
                    {
                        oImpersonateClass.Dispose();
                    }
                    catch (Exception ex4)
                    {
                        ProjectData.SetProjectError(ex4);
                        ProjectData.ClearProjectError();
                    }

                    oImpersonateClass = null;
                }

                if (exception != null)
                    throw exception;
                return null;
            }

            byte[] objBytes = null;
            try
            {
                // ReadAllBytes loads the whole file into memory at once. A read error is kept and
                // thrown after the impersonation is disposed, so the caller gets either the full
                // array or an exception.
                objBytes = File.ReadAllBytes(sPath);
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception ex5 = ex;
                exception = ex5;
                ProjectData.ClearProjectError();
            }

            if (oImpersonateClass != null)
            {
                try
                {
                    oImpersonateClass.Dispose();
                }
                catch (Exception ex6)
                {
                    ProjectData.SetProjectError(ex6);
                    ProjectData.ClearProjectError();
                }

                oImpersonateClass = null;
            }

            if (exception != null)
                throw exception;
            // Returns the bytes only after the impersonation has been released.
            return objBytes;
        }
    }
}
