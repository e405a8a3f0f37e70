/*
 * Copies a tracked document, or a raw file, to a local target path. The track-reference overload
 * reads the document's file path, type and version details from a stored procedure and builds a
 * blob name from them. It then tries three routes in order: a download from Azure blob storage, a
 * fresh upload of the file-system source followed by another download, and finally a direct file
 * copy whose access and write times are copied from the source. Folder-type records, and lookups
 * that return no row, end with a small HTML placeholder instead. The path overload reads the whole
 * source into memory under one impersonation and releases it, then writes under a second
 * impersonation with up to three attempts and a length check, releasing both impersonations before
 * each throw.
 */
using System;
using System.Data;
using System.IO;
using System.Threading;
using Microsoft.VisualBasic.CompilerServices;
using System.Data.OleDb;

namespace GarlaZo
{
    public partial class NetworkSecurity
    {
        /// <summary>
        /// Most failures here are swallowed and end in a silent return, so a caller can judge the
        /// outcome only by looking at sTarget. oTimeOut feeds the Azure download timeout in whole
        /// seconds. When it equals TimeSpan.MinValue, it selects LargeFileCopy for the direct copy.
        /// </summary>
        public static void FileCopy(int nSourceTrackReference, int nSourceVersion, string sTarget,
            TimeSpan oTimeOut)
        {
            // Set when the record is an older version. It routes both the downloads and the upload
            // to the versions folder instead of the current-document folder, and the upload then
            // goes without metadata.
            var bIsVersion = false;
            // A track reference of zero is treated as nothing to copy, so no lookup is made and
            // sTarget is left untouched.
            if (nSourceTrackReference == 0)
            {
                return;
            }

            // These stay empty unless the stored procedure returns a row. An empty sType later
            // sends execution into the placeholder branch below.
            string sFileName = string.Empty;
            string sSourceFilePath = string.Empty;
            string sType = string.Empty;
            var parameters = new[]
            {
                new OleDbParameter("TrackReference", OleDbType.Integer) {Value = nSourceTrackReference},
                new OleDbParameter("Version", OleDbType.Integer) {Value = nSourceVersion}
            };
            // If GetKHD throws or yields null, the method returns without touching the target.
            GalvoNix.KHData khd = null;
            try
            {
                khd = GetKHD();
            }
            catch (Exception e)
            {
                //do nothing
            }

            if (khd == null)
            {
                return;
            }

            DataSet ds = null;

            try
            {
                // A lookup failure is swallowed. ds then stays null, and the code below sees the
                // same empty strings as when no row is returned.
                ds = khd.FillDataSetWithoutTransaction
                    (
                    @"[dbo].[ky_NETSPGetAzureDATInfo]"
                    , parameters
                    , false
                    );
            }
            catch (Exception e)
            {
                //do nothing
            }

            if (ds != null)
            {
                // Only the first row of the first table is read, and any further rows are ignored.
                if (ds.Tables != null && ds.Tables.Count > 0 &&
                    ds.Tables[0].Rows != null && ds.Tables[0].Rows.Count > 0)
                {
                    var dt = ds.Tables[0].Rows[0];

                    sSourceFilePath = dt["FilePath"].ToString().Trim();
                    // The blob name is the matter id and track reference joined by a backslash,
                    // plus the source extension. Example: MatterUniqueID M1, TrackReference 42,
                    // FilePath \\srv\docs\a.docx, IsCurrent false and RetrievedVersion 3 give
                    // M1\42_V3.docx and set bIsVersion. With IsCurrent true the name would be
                    // M1\42.docx.
                    sFileName = dt["MatterUniqueID"].ToString().Trim() + "\\" + dt["TrackReference"].ToString().Trim();
                    // The type is trimmed and lower-cased, so the ordinal comparisons with fol
                    // below match whatever case is stored.
                    sType = dt["Type"].ToString().Trim().ToLower();
                    if (Conversions.ToBoolean(dt["IsCurrent"]))
                        sFileName += Path.GetExtension(sSourceFilePath);
                    else
                    {
                        sFileName += "_V" + dt["RetrievedVersion"].ToString().Trim() +
                                     Path.GetExtension(sSourceFilePath);
                        bIsVersion = true;
                    }

                    dt = null;
                }

                // The dataset and the data object are both disposed whether or not a row was
                // found, and disposal errors are ignored, so nothing below depends on them.
                try
                {
                    ds.Dispose();
                }
                catch (Exception e)
                {
                    //do nothing
                }

                ds = null;
            }

            try
            {
                khd.Dispose();
            }
            catch (Exception e)
            {
                //do nothing
            }

            khd = null;

            // For records that are not folders, the blob copy is tried first when blob storage is
            // enabled, and a successful download returns at once.
            if (!string.IsNullOrEmpty(sType) && String.CompareOrdinal(sType, "fol") != 0)
            {
                if (Globals.UseAzureBlobStorage)
                {
                    if (string.IsNullOrEmpty(sFileName)) return;

                    KHAzureFunctions.AzureResult azureResult;
                    if (bIsVersion)
                    {
                        // The timeout is passed as whole seconds. Math.Round uses banker's
                        // rounding, so 2.5 s becomes 2 and 3.5 s becomes 4. The checked cast
                        // throws OverflowException when the seconds fall outside the int range, as
                        // they do for TimeSpan.MinValue. sTarget is split into its directory and
                        // file name for the download.
                        azureResult = KHAzureFunctions.AzureFunctions.DownloadDocumentFromAzureIfNewer(
                            sFileName,
                            Globals.AzureBlobStorageClientVersionsFolder,
                            checked((int) Math.Round(oTimeOut.TotalSeconds)),
                            Path.GetDirectoryName(sTarget),
                            Path.GetFileName(sTarget));
                    }
                    else
                    {
                        azureResult = KHAzureFunctions.AzureFunctions.DownloadDocumentFromAzureIfNewer(
                            sFileName,
                            Globals.AzureBlobStorageClientFolder,
                            checked((int) Math.Round(oTimeOut.TotalSeconds)),
                            Path.GetDirectoryName(sTarget),
                            Path.GetFileName(sTarget));
                    }

                    if (azureResult.ErrorCode == KHAzureFunctions.AzureResult.AzureResultCode.Success)
                    {
                        return;
                    }

                    // A failure whose exception message contains timeout, in any case, ends the
                    // method with no fallback. Any other failure falls through to the file-system
                    // source.
                    if (azureResult.Ex != null)
                    {
                        if (azureResult.Ex.Message.IndexOf("timeout", 0,
                            StringComparison.CurrentCultureIgnoreCase) > -1)
                        {
                            return;
                        }
                    }
                }
            }

            // From here on, the database path must exist on disk. The else branch runs for type
            // fol, and also whenever sType stayed empty because no row was read.
            if (!string.IsNullOrEmpty(sType) && String.CompareOrdinal(sType, "fol") != 0)
            {
                if (!FileExists(sSourceFilePath))
                {
                    // If the path is not found, a space directly after each slash or backslash is
                    // removed and the check is repeated. For example, \\srv\ docs\a.docx becomes
                    // \\srv\docs\a.docx. If the file is still missing, the method returns.
                    sSourceFilePath = sSourceFilePath.Replace("/ ", "/");
                    sSourceFilePath = sSourceFilePath.Replace("\\ ", "\\");
                    if (!FileExists(sSourceFilePath))
                    {
                        return;
                    }
                }
            }
            else
            {
                //special case for folders in version 4.5
                if (File.Exists(sTarget)) return;
                // An existing target is kept as it is. Otherwise this fixed HTML text is written
                // as the target's content and the method returns without a copy. WriteAllText is
                // not wrapped, so its exceptions reach the caller.
                var sTemp = "<html><body>(folder)</body></html>";
                File.WriteAllText(sTarget, sTemp);
                return;
            }

            if (Globals.UseAzureBlobStorage)
            {
                // Any exception during this upload and download, including an overflowing timeout
                // conversion, is swallowed and control falls through to the direct copy.
                try
                {
                    KHAzureFunctions.AzureResult azureResult;

                    // The file-system source is uploaded under the blob name built above and then
                    // downloaded again into sTarget. Whether to return is decided by the result of
                    // that download, not by the upload result.
                    if (bIsVersion)
                    {
                        azureResult = KHAzureFunctions.AzureFunctions.UploadDocumentToAzure(sSourceFilePath, sFileName,
                            Globals.AzureBlobStorageClientVersionsFolder);
                    }
                    else
                    {
                        // Metadata is fetched for the track reference and attached only to uploads
                        // of the current document.
                        KHAzureFunctions.AzureMetaData metaData = GetAllFileMetadata(nSourceTrackReference, 0);
                        azureResult = KHAzureFunctions.AzureFunctions.UploadDocumentToAzure(sSourceFilePath, sFileName,
                            Globals.AzureBlobStorageClientFolder, metaData);
                    }

                    if (!string.IsNullOrEmpty(sType) && String.CompareOrdinal(sType, "fol") != 0)
                    {
                        if (string.IsNullOrEmpty(sFileName)) return;
                        if (bIsVersion)
                        {
                            // This download follows the same folder choice and timeout conversion
                            // as the first attempt.
                            azureResult = KHAzureFunctions.AzureFunctions.DownloadDocumentFromAzureIfNewer(sFileName,
                                Globals.AzureBlobStorageClientVersionsFolder,
                                checked((int) Math.Round(oTimeOut.TotalSeconds)),
                                Path.GetDirectoryName(sTarget), Path.GetFileName(sTarget));
                        }
                        else
                        {
                            azureResult = KHAzureFunctions.AzureFunctions.DownloadDocumentFromAzureIfNewer(sFileName,
                                Globals.AzureBlobStorageClientFolder,
                                checked((int) Math.Round(oTimeOut.TotalSeconds)),
                                Path.GetDirectoryName(sTarget), Path.GetFileName(sTarget));
                        }

                        if (azureResult.ErrorCode == KHAzureFunctions.AzureResult.AzureResultCode.Success)
                        {
                            return;
                        }
                    }
                }
                catch (Exception e)
                {
                    //do nothing
                }
            }

            // A target that is at least as new as the source stops the method here. An older
            // target is deleted first, and if that delete throws, the method returns and leaves
            // the old target in place. Because the times are copied at the end, a target made by
            // an earlier call matches the source and is skipped next time.
            if (File.Exists(sTarget))
            {
                //file already exists. Only copy if file date has changed.
                if (DateTime.Compare(File.GetLastWriteTime(sTarget), FileGetLastWriteTime(sSourceFilePath)) < 0)
                {
                    try
                    {
                        DeleteFileHard(sTarget);
                    }
                    catch (Exception e)
                    {
                        return;
                    }
                }
                else
                {
                    //file already exists and doesn't need copying
                    return;
                }
            }

            // Any timeout other than TimeSpan.MinValue calls the FileCopy overload that takes a
            // timeout. Errors from either copy route are swallowed, and the timestamp steps below
            // still run.
            if (oTimeOut != TimeSpan.MinValue)
            {
                try
                {
                    FileCopy(sSourceFilePath, sTarget, true, oTimeOut, false);
                }
                catch (Exception e)
                {
                    // do nothing
                }
            }
            else
            {
                try
                {
                    LargeFileCopy(sSourceFilePath, sTarget);
                }
                catch (Exception e)
                {
                    // do nothing
                }
            }

            try
            {
                // Copying the source's access and write times onto the target lets the comparison
                // above treat the target as current on the next call. Each step fails silently,
                // for example when no target was produced.
                FileSetLastAccessTime(sTarget, FileGetLastAccessTime(sSourceFilePath));
            }
            catch (Exception e)
            {
                // do nothing
            }

            try
            {
                FileSetLastWriteTime(sTarget, FileGetLastWriteTime(sSourceFilePath));
            }
            catch (Exception e)
            {
                // do nothing
            }
        }

        /// <summary>
        /// Copies sSource to sTarget, reading under one identity and writing under another. Each
        /// bool chooses whether that side runs as the client-documents security user. Failures are
        /// thrown to the caller after both impersonations are released, and bLogError only decides
        /// whether they are also logged. The whole file is held in memory.
        /// </summary>
        internal static void FileCopy(string sSource, bool bSourceAsCDUser, string sTarget, bool bTargetAsCDUser,
            bool bOverwrite, bool bLogError)
        {
            // fcEx holds the failure to throw once cleanup is done. It is set before logging, so a
            // logger that throws cannot prevent the throw.
            Exception fcEx = null;
            var bDat = new byte[0];
            // Both impersonation objects are built from their paths up front. The target one is
            // started only after the source has been read and the source impersonation released.
            var sourceImpersonationClass = new ImpersonationClass(sSource);
            var targetImpersonationClass = new ImpersonationClass(sTarget);
            // With bSourceAsCDUser, a source object that reports MustImpersonate makes the method
            // return silently with nothing copied. Otherwise a path-less object is started with
            // the configured credentials. Without the flag, the path-based object is started
            // without arguments.
            if (bSourceAsCDUser)
            {
                if (sourceImpersonationClass.MustImpersonate) return;
                sourceImpersonationClass = new ImpersonationClass(string.Empty);
                sourceImpersonationClass.StartImpersonation(ClientDocumentsSecurityUser, ClientDocumentsSecurityDomain,
                    ClientDocumentsSecurityPassword);
            }
            else
            {
                sourceImpersonationClass.StartImpersonation();
            }

            // An empty source is turned into an exception, logged if asked, and thrown after both
            // impersonations are disposed. The return below is reached only if no exception was
            // recorded.
            if (string.IsNullOrEmpty(sSource))
            {
                try
                {
                    var tempEx = new Exception("No Source specified");
                    fcEx = tempEx;

                    if (bLogError)
                    {
                        LogError(tempEx, string.Empty);
                    }
                }
                catch (Exception e)
                {
                    //do nothing
                }

                if (sourceImpersonationClass != null)
                {
                    try
                    {
                        sourceImpersonationClass.Dispose();
                    }
                    catch
                    {
                        //do nothing
                    }

                    sourceImpersonationClass = null;
                }

                if (targetImpersonationClass != null)
                {
                    try
                    {
                        targetImpersonationClass.Dispose();
                    }
                    catch
                    {
                        //do nothing
                    }

                    targetImpersonationClass = null;
                }

                if (fcEx != null)
                {
                    throw fcEx;
                }

                return;
            }

            try
            {
                FileStream oSourceStream = null;
                BinaryReader oSourceReader = null;
                FileInfo oInfo = null;

                // The length comes from FileInfo. If FileInfo cannot be built, the length stays 0
                // and no stream is opened.
                var lFileLength = 0;
                try
                {
                    oInfo = new FileInfo(sSource);
                }
                catch (Exception e)
                {
                    //do nothing
                }

                // The checked cast throws OverflowException for files longer than int.MaxValue
                // bytes. The outer catch below then logs that exception and rethrows it.
                if (oInfo != null) lFileLength = checked((int) oInfo.Length);
                if (lFileLength == 0)
                {
                    //don't bother trying to read an empty file, just use a zero length byte array
                    bDat = new byte[0];
                }
                else
                {
                    try
                    {
                        // The source is opened read-only with FileShare.ReadWrite, so a file
                        // another process holds open can still be read. A failure in the open, in
                        // creating the reader or in the read leaves bDat empty, which triggers the
                        // second read further down.
                        oSourceStream = new FileStream(sSource, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                    }
                    catch (Exception e)
                    {
                        //do nothing
                    }

                    if (oSourceStream != null)
                    {
                        try
                        {
                            oSourceReader = new BinaryReader(oSourceStream);
                        }
                        catch (Exception e)
                        {
                            //do nothing
                        }

                        if (oSourceReader != null)
                        {
                            try
                            {
                                // ReadBytes returns fewer bytes than asked if the stream ends
                                // early, so bDat can be shorter than lFileLength. The final length
                                // check compares the target with bDat, not with lFileLength.
                                bDat = oSourceReader.ReadBytes(lFileLength);
                            }
                            catch (Exception e)
                            {
                                bDat = new byte[0];
                            }
                        }
                    }
                }


                // The reader is closed before the stream, and each step ignores its own errors, so
                // a failed close does not block the copy.
                if (oSourceReader != null)
                {
                    try
                    {
                        oSourceReader.Close();
                    }
                    catch (Exception e)
                    {
                        //do nothing
                    }

                    try
                    {
                        oSourceReader.Dispose();
                    }
                    catch (Exception e)
                    {
                        //do nothing
                    }

                    oSourceReader = null;
                }

                if (oSourceStream != null)
                {
                    try
                    {
                        oSourceStream.Close();
                    }
                    catch (Exception e)
                    {
                        //do nothing
                    }

                    try
                    {
                        oSourceStream.Dispose();
                    }
                    catch (Exception e)
                    {
                        //do nothing
                    }

                    oSourceStream = null;
                }

                oInfo = null;
            }

            catch (Exception e)
            {
                // Reached only by exceptions not swallowed above, such as the overflowing length
                // cast. The exception is logged if asked, both impersonations are released, and it
                // is then rethrown.
                Exception sourceReadException = e;

                try
                {
                    fcEx = sourceReadException;

                    if (bLogError)
                    {
                        LogError(sourceReadException, "trying to read source file");
                    }
                }
                catch (Exception e1)
                {
                    //do nothing
                }

                if (sourceImpersonationClass != null)
                {
                    try
                    {
                        sourceImpersonationClass.Dispose();
                    }
                    catch
                    {
                        //do nothing
                    }

                    sourceImpersonationClass = null;
                }

                if (targetImpersonationClass != null)
                {
                    try
                    {
                        targetImpersonationClass.Dispose();
                    }
                    catch (Exception e1)
                    {
                        //do nothing
                    }

                    targetImpersonationClass = null;
                }

                if (fcEx != null)
                {
                    throw fcEx;
                }

                return;
            }

            // The source identity is released here, before the target identity starts, so only one
            // impersonation is active at a time.
            if (sourceImpersonationClass != null)
            {
                try
                {
                    sourceImpersonationClass.Dispose();
                }
                catch
                {
                    //do nothing
                }

                sourceImpersonationClass = null;
            }

            // This is the same choice as for the source. With bTargetAsCDUser, a target object
            // that reports MustImpersonate ends the method silently after the read, with nothing
            // written. Otherwise the configured credentials are used.
            if (bTargetAsCDUser)
            {
                if (targetImpersonationClass.MustImpersonate) return;
                targetImpersonationClass = new ImpersonationClass(string.Empty);
                targetImpersonationClass.StartImpersonation(ClientDocumentsSecurityUser, ClientDocumentsSecurityDomain,
                    ClientDocumentsSecurityPassword);
            }
            else
            {
                targetImpersonationClass.StartImpersonation();
            }

            // An empty target is handled like an empty source: it is recorded, logged if asked,
            // both impersonations are released, and the exception is thrown.
            if (string.IsNullOrEmpty(sTarget))
            {
                try
                {
                    var tempEx = new Exception("No Target specified");
                    fcEx = tempEx;

                    if (bLogError)
                    {
                        LogError(tempEx, string.Empty);
                    }
                }
                catch (Exception e)
                {
                    //do nothing
                }

                if (sourceImpersonationClass != null)
                {
                    try
                    {
                        sourceImpersonationClass.Dispose();
                    }
                    catch (Exception e)
                    {
                        //do nothing
                    }

                    sourceImpersonationClass = null;
                }

                if (targetImpersonationClass != null)
                {
                    try
                    {
                        targetImpersonationClass.Dispose();
                    }
                    catch (Exception e)
                    {
                        //do nothing
                    }

                    targetImpersonationClass = null;
                }

                if (fcEx != null)
                {
                    throw fcEx;
                }
            }
            else
            {
                bool bTargetExists;

                // An empty buffer means the source was zero length or the stream read failed, so
                // the file is read once more in a single call. Source impersonation was already
                // disposed above, so this read runs under the target identity. If it throws, the
                // target impersonation is released before the exception is rethrown.
                if (bDat.Length == 0)
                {
                    try
                    {
                        bDat = File.ReadAllBytes(sSource);
                    }
                    catch (Exception e)
                    {
                        fcEx = e;

                        bDat = new byte[0];

                        if (targetImpersonationClass != null)
                        {
                            try
                            {
                                targetImpersonationClass.Dispose();
                            }
                            catch (Exception e1)
                            {
                                //do nothing
                            }

                            targetImpersonationClass = null;
                        }

                        // The source impersonation is already null at this point, so only the
                        // target one needs releasing before the rethrow.
                        throw fcEx;
                    }
                }

                // A buffer that is still empty after the second read is treated as an error. A
                // source that really is zero length therefore also ends in this exception rather
                // than producing an empty target.
                if (bDat.Length == 0)
                {
                    //have to close impersonation classes here because
                    //error control is returning.
                    if (sourceImpersonationClass != null)
                    {
                        try
                        {
                            sourceImpersonationClass.Dispose();
                        }
                        catch (Exception e)
                        {
                            //do nothing
                        }

                        sourceImpersonationClass = null;
                    }

                    if (targetImpersonationClass != null)
                    {
                        try
                        {
                            targetImpersonationClass.Dispose();
                        }
                        catch (Exception e)
                        {
                            //do nothing
                        }

                        targetImpersonationClass = null;
                    }

                    throw new Exception("Unable to read from Source file");
                }

                // The existence check is wrapped so that any error from it is logged, followed by
                // the same cleanup and rethrow as the other failures.
                try
                {
                    bTargetExists = File.Exists(sTarget);
                }
                catch (Exception e)
                {
                    var tempEx = e;
                    try
                    {
                        fcEx = tempEx;

                        if (bLogError)
                        {
                            LogError(tempEx, string.Empty);
                        }
                    }
                    catch (Exception e1)
                    {
                        // do nothing;
                    }

                    if (sourceImpersonationClass != null)
                    {
                        try
                        {
                            sourceImpersonationClass.Dispose();
                        }
                        catch (Exception e1)
                        {
                            //do nothing
                        }

                        sourceImpersonationClass = null;
                    }

                    if (targetImpersonationClass != null)
                    {
                        try
                        {
                            targetImpersonationClass.Dispose();
                        }
                        catch (Exception e1)
                        {
                            //do nothing
                        }

                        targetImpersonationClass = null;
                    }

                    if (fcEx != null)
                    {
                        throw fcEx;
                    }

                    return;
                }

                // Without bOverwrite, an existing target is an error. With it, the target is
                // removed by DeleteFileHard and then rewritten, and a failed delete is logged and
                // rethrown.
                if (bTargetExists)
                {
                    if (!bOverwrite)
                    {
                        if (sourceImpersonationClass != null)
                        {
                            try
                            {
                                sourceImpersonationClass.Dispose();
                            }
                            catch (Exception e)
                            {
                                //do nothing
                            }

                            sourceImpersonationClass = null;
                        }

                        if (targetImpersonationClass != null)
                        {
                            try
                            {
                                targetImpersonationClass.Dispose();
                            }
                            catch (Exception e)
                            {
                                //do nothing
                            }

                            targetImpersonationClass = null;
                        }

                        // Unlike the other failures, this exception is thrown without being
                        // logged, even when bLogError is set.
                        throw new Exception("Target File Already Exists");
                    }
                    else
                    {
                        // Overwrite indicated so try remove any read only flags
                        try
                        {
                            DeleteFileHard(sTarget);
                        }
                        catch (Exception e)
                        {
                            var tempFCEx = e;

                            try
                            {
                                fcEx = tempFCEx;

                                if (bLogError)
                                {
                                    LogError(tempFCEx, string.Empty);
                                }
                            }
                            catch (Exception e1)
                            {
                                // do nothing;
                            }

                            if (sourceImpersonationClass != null)
                            {
                                try
                                {
                                    sourceImpersonationClass.Dispose();
                                }
                                catch (Exception e1)
                                {
                                    //do nothing
                                }

                                sourceImpersonationClass = null;
                            }

                            if (targetImpersonationClass != null)
                            {
                                try
                                {
                                    targetImpersonationClass.Dispose();
                                }
                                catch (Exception e1)
                                {
                                    //do nothing
                                }

                                targetImpersonationClass = null;
                            }

                            if (fcEx != null)
                            {
                                throw fcEx;
                            }

                            return;
                        }
                    }
                }

                try
                {
                    // bug 2624
                    var nFailureCount = 3;
                    // Up to three write attempts are made, 50 ms apart. Each attempt opens the
                    // target with OpenOrCreate and FileShare.ReadWrite and writes the whole buffer
                    // in one call.
                    while (nFailureCount > 0)
                    {
                        var bExceptionOccurred = false;
                        FileStream oTargetStream = null;

                        //add this to check for errors writing out to local target.
                        //seems to happen quite regularly when mapping to a network drive.
                        //either not authorised or network dropped out.

                        try
                        {
                            oTargetStream = File.Open(sTarget, FileMode.OpenOrCreate, FileAccess.Write,
                                FileShare.ReadWrite);
                            // bExceptionOccurred here marks success. It turns true once the target
                            // opens and goes back to false if the write throws, and a true value
                            // ends the loop. After three failed attempts the loop ends on its own,
                            // and the check below decides the outcome.
                            bExceptionOccurred = true;
                        }
                        catch (Exception e)
                        {
                            //do nothing
                        }

                        if (oTargetStream != null)
                        {
                            try
                            {
                                oTargetStream.Write(bDat, 0, bDat.Length);
                            }
                            catch (Exception e)
                            {
                                bExceptionOccurred = false;
                            }

                            try
                            {
                                oTargetStream.Close();
                            }
                            catch (Exception e)
                            {
                                //do nothing
                            }

                            try
                            {
                                oTargetStream.Dispose();
                            }
                            catch (Exception e)
                            {
                                //do nothing
                            }

                            oTargetStream = null;
                        }

                        if (bExceptionOccurred)
                        {
                            break;
                        }

                        nFailureCount = checked(nFailureCount - 1);
                        Thread.Sleep(50);
                    }
                }
                catch (Exception e)
                {
                    // An exception escaping the loop is logged with both paths in the message. If
                    // that log call throws, it is logged again without the message, and it is then
                    // rethrown after cleanup.
                    Exception fileCopyEx = e;
                    fcEx = fileCopyEx;

                    try
                    {
                        if (bLogError)
                        {
                            LogError(fileCopyEx, "File Copy Error: - " + sSource + " to " + sTarget);
                        }
                    }
                    catch (Exception e1)
                    {
                        // try without passing in parameter.
                        try
                        {
                            if (bLogError)
                            {
                                LogError(fileCopyEx, string.Empty);
                            }
                        }
                        catch (Exception e2)
                        {
                            // do nothing
                        }
                    }

                    if (sourceImpersonationClass != null)
                    {
                        try
                        {
                            sourceImpersonationClass.Dispose();
                        }
                        catch (Exception e1)
                        {
                            //do nothing
                        }

                        sourceImpersonationClass = null;
                    }

                    if (targetImpersonationClass != null)
                    {
                        try
                        {
                            targetImpersonationClass.Dispose();
                        }
                        catch (Exception e1)
                        {
                            //do nothing
                        }

                        targetImpersonationClass = null;
                    }

                    if (fcEx != null)
                    {
                        throw fcEx;
                    }

                    return;
                }

                // Write failures inside the retry loop are swallowed, so success is judged here. A
                // missing target, or one whose length differs from the bytes read, counts as
                // failure, and such a partial file is removed.
                try
                {
                    if (!File.Exists(sTarget)) throw new Exception("File was not copied successfully");
                    if (FileLength(sTarget) != bDat.Length)
                    {
                        try
                        {
                            // A failed delete is ignored, so the exception thrown is the copy
                            // failure rather than the delete error.
                            DeleteFileHard(sTarget);
                        }
                        catch (Exception e)
                        {
                            //do nothing
                        }

                        throw new Exception("File was not copied successfully");
                    }
                }
                catch (Exception e)
                {
                    // The verification failure is kept so both impersonations can be released
                    // before it is thrown below.
                    fcEx = e;
                }

                // This is the normal completion path: both impersonations are released, then any
                // verification failure is thrown. When there is none, the copy succeeded.
                if (sourceImpersonationClass != null)
                {
                    try
                    {
                        sourceImpersonationClass.Dispose();
                    }
                    catch (Exception e)
                    {
                        //do nothing
                    }

                    sourceImpersonationClass = null;
                }

                if (targetImpersonationClass != null)
                {
                    try
                    {
                        targetImpersonationClass.Dispose();
                    }
                    catch (Exception e)
                    {
                        //do nothing
                    }

                    targetImpersonationClass = null;
                }

                if (fcEx != null)
                {
                    throw fcEx;
                }
            }
        }
    }
}
