/*
 * Copies files between disk paths and between tracked-document storage locations. LargeFileCopy
 * starts impersonation for the source and the target, checks its arguments and the overwrite rule,
 * then streams the source into the target in chunks of 20,000,000 bytes. It deletes a target whose
 * copy failed, and it throws the first recorded error only after both impersonation contexts are
 * disposed. The two FileCopy overloads look up a tracked item's stored path and blob name through
 * a stored procedure. One pushes a local file into that location, through blob storage when it is
 * enabled and otherwise through the stored path; the other pulls the item out to a target path,
 * falling back to a local copy when the stored file is newer. Both overloads return quietly when
 * the track reference is zero or the data object cannot be obtained.
 */
using System;
using System.IO;
using System.Data.OleDb;
using GalvoNix;
using System.Data;
using System.Security.Principal;
using Microsoft.VisualBasic.CompilerServices;

namespace GarlaZo
{
    public partial class NetworkSecurity
    {
        /// <summary>
        /// copy a file
        /// </summary>
        internal static void LargeFileCopy(string sSource, bool bSourceAsCDUser, string sTarget, bool bTargetAsCDUser, bool bOverwrite, bool bLogError)
        {
            // oEx holds the first error met. Open, read and write failures record it and carry on
            // so that streams and contexts can still be released, and it is thrown only at exit
            // points that come after both contexts are disposed.
            Exception oEx = null;
            byte[] tmpBuffer = new byte[0];

            // Each path gets its own context, and MustImpersonate is read from these before any
            // impersonation starts.
            ImpersonationClass impSource = new ImpersonationClass(sSource);
            ImpersonationClass impTarget = new ImpersonationClass(sTarget);

            // When the caller asks to act as the client-documents user but the path's own context
            // reports that it must impersonate, the method returns at once. It copies nothing,
            // logs nothing and throws nothing, and neither context is started.
            if (bSourceAsCDUser)
                if (impSource.MustImpersonate)
                    return;
            if (bTargetAsCDUser)
                if (impTarget.MustImpersonate)
                    return;

            if (bSourceAsCDUser)
            {
                // Acting as the client-documents user replaces the path-based context with one
                // built on an empty path, which logs in with the ClientDocumentsSecurity
                // credentials. The context made for the path is never started.
                impSource = new ImpersonationClass(string.Empty);
                impSource.StartImpersonation(ClientDocumentsSecurityUser, ClientDocumentsSecurityDomain, ClientDocumentsSecurityPassword);
            }
            else
            {
                // Otherwise the context built from the path is started with no explicit
                // credentials.
                impSource.StartImpersonation();
            }

            // The target makes the same choice independently, driven only by bTargetAsCDUser.
            if (bTargetAsCDUser)
            {
                impTarget = new ImpersonationClass(string.Empty);
                impTarget.StartImpersonation(ClientDocumentsSecurityUser, ClientDocumentsSecurityDomain, ClientDocumentsSecurityPassword);
            }
            else
            {
                impTarget.StartImpersonation();
            }

            // check source and target
            if (string.IsNullOrEmpty(sSource))
            {
                //no source specified
                try
                {
                    // An empty or null source is rejected only after both contexts have started,
                    // so the finally block disposes them before the error is thrown.
                    Exception exThrow = new Exception("No Source specified");
                    oEx = exThrow;
                    if (bLogError)
                        LogError(exThrow, string.Empty);
                }
                catch (Exception ex) { }
                finally
                {
                    // Disposal errors are swallowed so that each context still gets released and
                    // the argument error still surfaces.
                    if (impSource != null) { try { impSource.Dispose(); } catch (Exception exi) { } impSource = null; }
                    if (impTarget != null) { try { impTarget.Dispose(); } catch (Exception exi) { } impTarget = null; }

                    // oEx is set before anything in the try can fail, so this path always ends in
                    // the throw.
                    if (oEx != null)
                        throw oEx;
                }
            }
            else
            {
                // A missing target gets the same treatment, and it is checked only once the source
                // is known to be non-empty.
                if (string.IsNullOrEmpty(sTarget))
                {
                    //no target specified
                    try
                    {
                        Exception exThrow = new Exception("No Target specified");
                        oEx = exThrow;
                        if (bLogError)
                            LogError(exThrow, string.Empty);
                    }
                    catch (Exception ex) { }
                    finally
                    {
                        if (impSource != null) { try { impSource.Dispose(); } catch (Exception exi) { } impSource = null; }
                        if (impTarget != null) { try { impTarget.Dispose(); } catch (Exception exi) { } impTarget = null; }

                        if (oEx != null)
                            throw oEx;
                    }
                }
                else
                {
                    //do the copy
                    bool bFileExists = false;

                    // With bOverwrite true this check is skipped and bFileExists stays false, so
                    // an existing target is replaced by the truncating open further down.
                    if (!bOverwrite)
                    {
                        try
                        {
                            bFileExists = File.Exists(sTarget);
                        }
                        catch (Exception ex)
                        {
                            // A failure to test existence is logged when asked, both contexts are
                            // released, and the same exception object is rethrown.
                            Exception exThrow = ex;
                            try
                            {
                                oEx = exThrow;
                                if (bLogError)
                                    LogError(ex, string.Empty);
                            }
                            catch (Exception ex2) { }
                            {
                                // This block is not a finally; it runs right after the logging
                                // try/catch, and because oEx was assigned first, the throw is
                                // always reached.
                                if (impSource != null) { try { impSource.Dispose(); } catch (Exception exi) { } impSource = null; }
                                if (impTarget != null) { try { impTarget.Dispose(); } catch (Exception exi) { } impTarget = null; }
                                if (oEx != null)
                                    throw oEx;
                                return;
                            }
                        }
                    }

                    // An existing target with bOverwrite false stops the copy before any stream is
                    // opened, so the existing file is left untouched.
                    if (bFileExists && !bOverwrite)
                    {
                        oEx = new Exception("Target File Already Exists");
                        try
                        {
                            if (bLogError)
                                LogError(oEx, string.Empty);
                        }
                        catch (Exception ex2) { }
                        if (impSource != null) { try { impSource.Dispose(); } catch (Exception exi) { } impSource = null; }
                        if (impTarget != null) { try { impTarget.Dispose(); } catch (Exception exi) { } impTarget = null; }
                        throw oEx;
                    }

                    if (bFileExists)
                        if (bOverwrite)
                        {
                            try
                            {
                                // A delete failure is logged when asked and rethrown after both
                                // contexts are released, like the other errors raised before the
                                // copy.
                                DeleteFileHard(sTarget);
                            }
                            catch (Exception ex)
                            {
                                Exception exThrow = ex;
                                try
                                {
                                    oEx = exThrow;
                                    if (bLogError)
                                        LogError(ex, string.Empty);
                                }
                                catch (Exception ex2) { }
                                {
                                    if (impSource != null) { try { impSource.Dispose(); } catch (Exception exi) { } impSource = null; }
                                    if (impTarget != null) { try { impTarget.Dispose(); } catch (Exception exi) { } impTarget = null; }
                                    if (oEx != null)
                                        throw oEx;
                                    return;
                                }
                            }
                        }

                    // Everything below runs inside one outer try. Exceptions not caught by the
                    // inner handlers land in the catch that logs with the note about reading the
                    // source file.
                    try
                    {
                        FileStream objSourceStream = null;
                        BinaryReader objBinSource = null;
                        FileInfo fiSource = null;
                        long nBytesToRead = 0;

                        //get source
                        try
                        {
                            // Constructing a FileInfo does not touch the disk, so a missing source
                            // is not detected here. Reading Length on the next line then throws
                            // FileNotFoundException, which reaches the outer catch.
                            fiSource = new FileInfo(sSource);
                        }
                        catch (Exception ex) { }
                        if (fiSource != null)
                            nBytesToRead = fiSource.Length;

                        // A zero-length source skips the whole open, read and write block, so no
                        // target file is created and no error is raised.
                        if (nBytesToRead == 0)
                            tmpBuffer = new byte[0];
                        else
                        {
                            try
                            {
                                // FileShare.ReadWrite lets the source open while other handles
                                // have it open for reading or writing. An open failure is recorded
                                // but does not stop the code: the BinaryReader below then throws
                                // on the null stream, which clears bOKToWrite.
                                objSourceStream = new FileStream(sSource, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                            }
                            catch (Exception ex) { oEx = ex; }

                            //get the target
                            bool bOKToWrite = false;
                            // The target is opened even when the source open failed. In that case
                            // it is created or truncated here and then deleted after the loop,
                            // because bOKToWrite ends false.
                            FileStream objTargetStream = null;
                            try
                            {
                                // Create creates the target when it is absent and truncates it
                                // otherwise. bOKToWrite becomes true only once a writable handle
                                // exists.
                                objTargetStream = File.Open(sTarget, FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
                                bOKToWrite = true;
                            }
                            catch (Exception ex) { if (oEx == null) oEx = ex; }

                            //get the reader for the source
                            try
                            {
                                objBinSource = new BinaryReader(objSourceStream);
                            }
                            catch (Exception ex) { bOKToWrite = false; }

                            // bOKToWrite is true only once the target is open and the source
                            // reader exists, so the loop condition alone guards the streams used
                            // inside it.
                            while (nBytesToRead > 0 && bOKToWrite)
                            {
                                // Each pass reads at most 20,000,000 bytes. For example, a
                                // 45,000,000-byte source is read as 20,000,000, 20,000,000 and
                                // 5,000,000 bytes, and nBytesToRead goes 25,000,000, then
                                // 5,000,000, then 0.
                                try
                                {
                                    if (nBytesToRead > 20000000)
                                    {
                                        // read 20 MB at a  time
                                        tmpBuffer = objBinSource.ReadBytes(20000000);
                                        // The count drops by the requested size rather than by the
                                        // bytes returned. ReadBytes gives a shorter array only at
                                        // end of stream, and the write uses tmpBuffer.Length, so
                                        // only bytes actually read are written.
                                        nBytesToRead = nBytesToRead - 20000000;
                                    }
                                    else
                                    {
                                        // The cast to int cannot overflow, because this branch
                                        // runs only when nBytesToRead is at most 20,000,000.
                                        tmpBuffer = objBinSource.ReadBytes((int)nBytesToRead);
                                        nBytesToRead = 0;
                                    }
                                }
                                catch (Exception ex) { tmpBuffer = new byte[0]; bOKToWrite = false; if (oEx == null) oEx = ex; }

                                // After a failed read, tmpBuffer was reset to empty, so this write
                                // outputs nothing. bOKToWrite is already false, and the loop ends
                                // after this pass.
                                try
                                {
                                    objTargetStream.Write(tmpBuffer, 0, tmpBuffer.Length);
                                }
                                catch (Exception ex) { bOKToWrite = false; if (oEx == null) oEx = ex; }
                            }

                            //close/dispose source/target
                            try
                            {
                                // Close and Dispose are tried separately, each swallowing its own
                                // error, so a failure in Close does not skip Dispose.
                                if (objTargetStream != null)
                                    objTargetStream.Close();
                            }
                            catch (Exception ex) { }
                            try
                            {
                                if (objTargetStream != null)
                                    objTargetStream.Dispose();
                            }
                            catch (Exception ex) { }
                            // The delete happens only after the handle is released, and a failure
                            // to delete is ignored. A target that never opened is left in place.
                            if (!bOKToWrite && objTargetStream != null)
                            {
                                // delete if call to Write failed
                                try
                                {
                                    if (File.Exists(sTarget))
                                        DeleteFileHard(sTarget);
                                }
                                catch (Exception ex) { }
                            }
                            objTargetStream = null;
                        }

                        //dispose reader
                        if (objBinSource != null)
                        {
                            // The reader is closed before the source stream. Closing a
                            // BinaryReader built this way also closes its stream, so the later
                            // Close and Dispose calls act on a stream that is already closed.
                            try
                            {
                                objBinSource.Close();
                            }
                            catch (Exception ex) { }
                            try
                            {
                                objBinSource.Dispose();
                            }
                            catch (Exception ex) { }
                            objBinSource = null;
                        }

                        //close/dispose source
                        if (objSourceStream != null)
                        {
                            try
                            {
                                objSourceStream.Close();
                            }
                            catch (Exception ex) {}
                            try
                            {
                                objSourceStream.Dispose();
                            }
                            catch (Exception ex) {}
                            objSourceStream = null;
                        }

                        //dispose FileInfo
                        fiSource = null;
                    }
                    catch (Exception ex)
                    {
                        // Errors that escape the inner handlers, such as the missing-source case,
                        // are logged with a context note when asked. Both contexts are then
                        // disposed and the exception is rethrown.
                        Exception exThrow = ex;
                        try
                        {
                            oEx = exThrow;
                            if (bLogError)
                                LogError(ex, "trying to read source file");
                        }
                        catch (Exception ex2) { }
                        {
                            if (impSource != null) { try { impSource.Dispose(); } catch (Exception exi) { } impSource = null; }
                            if (impTarget != null) { try { impTarget.Dispose(); } catch (Exception exi) { } impTarget = null; }
                            if (oEx != null)
                                throw oEx;
                            return;
                        }
                    }
                }
            }

            // The normal exit and the in-loop error path both arrive here, and both contexts are
            // disposed first. Any recorded open, read or write error is then thrown; those errors
            // are not passed to LogError even when bLogError is true.
            if (impSource != null) { try { impSource.Dispose(); } catch (Exception exi) { } impSource = null; }
            if (impTarget != null) { try { impTarget.Dispose(); } catch (Exception exi) { } impTarget = null; }

            if (oEx != null)
                throw oEx;
        }

        /// <summary>
        /// Stores a local file as the given tracked item and version. It reads the item's record,
        /// builds the blob name, and then either uploads to blob storage or copies to the record's
        /// FilePath. Results come back through bSuccess and oEx, and several early exits leave both
        /// as the caller passed them.
        /// </summary>
        public static void FileCopy(string sSource, int nTargetTrackReference, int nTargetVersion, ref bool bSuccess, ref Exception oEx)
        {
            bool bIsOldVersion = false;
            // A zero track reference returns at once, leaving bSuccess and oEx untouched.
            if (nTargetTrackReference == 0) return;

            string strDestinationFolderName = string.Empty;
            string sFilePath = string.Empty;
            string sCurrentType = string.Empty;

            OleDbParameter[] arrParams = {
                                            new OleDbParameter("TrackReference", OleDbType.Integer) { Value = nTargetTrackReference },
                                            new OleDbParameter("Version", OleDbType.Integer) { Value = nTargetVersion }
                                        };
            KHData oKhd = null;
            // A failure to get the data object is swallowed and ends the call with bSuccess
            // unchanged.
            try { oKhd = GetKHD(); }
            catch (Exception ex){ }
            if (oKhd == null)  return ;
            DataSet dsFileName = null;
            // The stored procedure receives the track reference and the version, and only the
            // first row of its first table is read. A query error sets bSuccess false and records
            // oEx, but execution continues with empty fields, so none of the later branches act.
            try { dsFileName = oKhd.FillDataSetWithoutTransaction("[dbo].[ky_NETSPGetAzureDATInfo]", arrParams, false); }
            catch (Exception ex) { bSuccess = false; oEx = ex; }
            if (dsFileName != null)
            {
                if (dsFileName.Tables != null)
                    if (dsFileName.Tables.Count > 0)
                        if (dsFileName.Tables[0].Rows != null)
                            if (dsFileName.Tables[0].Rows.Count > 0)
                            {
                                DataRow dr = dsFileName.Tables[0].Rows[0];
                                sFilePath = dr["FilePath"].ToString().Trim();
                                // The blob name is MatterUniqueID, a backslash and TrackReference,
                                // followed by the FilePath extension. For example, MatterUniqueID
                                // M1, TrackReference 42 and a FilePath ending in .docx give
                                // M1\42.docx for the current version. When IsCurrent is false and
                                // RetrievedVersion is 3, the name becomes M1\42_V3.docx.
                                strDestinationFolderName = dr["MatterUniqueID"].ToString().Trim() + @"\" + dr["TrackReference"].ToString().Trim();
                                // Type is trimmed and lowercased, so the comparisons with fol
                                // below ignore case and surrounding spaces.
                                sCurrentType = dr["Type"].ToString().Trim().ToLower();
                                if (Conversions.ToBoolean(dr["IsCurrent"]))
                                    strDestinationFolderName += Path.GetExtension(sFilePath);
                                else
                                {
                                    strDestinationFolderName = strDestinationFolderName + @"_V" + dr["RetrievedVersion"].ToString().Trim() + Path.GetExtension(sFilePath);
                                    // Only non-current versions set bIsOldVersion, which sends the
                                    // upload to the versions folder without metadata.
                                    bIsOldVersion = true;
                                }
                                dr = null;
                            }
                try { dsFileName.Dispose(); } catch (Exception ex) { }
                dsFileName = null;
            }
            try { oKhd.Dispose(); } catch (Exception ex) { }
            oKhd = null;
            // The blob upload runs only for a known type other than fol, and only with blob
            // storage enabled. Success sets bSuccess true and returns. A failed upload falls out
            // of this block, and because the local branch below requires blob storage to be off,
            // nothing else runs and bSuccess keeps its incoming value.
            if (!string.IsNullOrEmpty(sCurrentType))
                if (string.Compare(sCurrentType, "fol") != 0)
                    if (Globals.UseAzureBlobStorage)
                    {
                        if (string.IsNullOrEmpty(strDestinationFolderName))
                            return;

                        KHAzureFunctions.AzureResult arTmp;
                        if (bIsOldVersion)
                            arTmp = KHAzureFunctions.AzureFunctions.UploadDocumentToAzure(sSource, strDestinationFolderName, Globals.AzureBlobStorageClientVersionsFolder);
                        else
                        {
                            // Current versions go to the main client folder, together with the
                            // metadata gathered for the track reference.
                            KHAzureFunctions.AzureMetaData oMetaData = GetAllFileMetadata(nTargetTrackReference, 0);
                            arTmp = KHAzureFunctions.AzureFunctions.UploadDocumentToAzure(sSource, strDestinationFolderName, Globals.AzureBlobStorageClientFolder, oMetaData);
                        }

                        if (arTmp.ErrorCode == KHAzureFunctions.AzureResult.AzureResultCode.Success)
                        {
                            bSuccess = true;
                            return;
                        }
                    }

            // Without blob storage, the record's FilePath is the destination. An empty type, as
            // when no row came back, skips both branches and leaves bSuccess unchanged.
            if (!Globals.UseAzureBlobStorage)
                if (!string.IsNullOrEmpty(sCurrentType))
                    if (string.Compare(sCurrentType, "fol") != 0)
                        //regular file...
                    {
                        // A missing source counts as failure without an exception, so oEx keeps
                        // its incoming value.
                        if (!FileExists(sSource))
                        {
                            bSuccess = false;
                            return;
                        }
                        else
                        {
                            // Both paths are lowercased before comparison. A source that already
                            // is the stored file, differing only in case, therefore copies
                            // nothing, and bSuccess is simply set true.
                            if (string.Compare(sSource.ToLower(), sFilePath.ToLower()) != 0)
                            {
                                // The destination folder is created first. A failure there ends
                                // the call with bSuccess false and the exception in oEx.
                                string sFolderToCreate = Path.GetDirectoryName(sFilePath);
                                try
                                {
                                    if (!DirectoryExists(sFolderToCreate))
                                    { DirectoryCreate(sFolderToCreate); }
                                }
                                catch (Exception ex)
                                {
                                    bSuccess = false;
                                    oEx = ex;
                                    return;
                                }
                                try
                                {
                                    if (FileExists(sFilePath))
                                    {
                                        // Errors while resetting attributes or deleting the old
                                        // destination are ignored; the copy below is still tried
                                        // and reports its own failure.
                                        FileSetAttributes(sFilePath, FileAttributes.Normal);
                                        DeleteFileHard(sFilePath);
                                    }
                                }
                                catch (Exception ex) { }
                                try
                                {
                                    // This call resolves to the FileCopy overload taking two
                                    // strings. Its failure sets bSuccess false and fills oEx.
                                    FileCopy(sSource, sFilePath);//Sends to server
                                }
                                catch (Exception ex)
                                {
                                    bSuccess = false;
                                    oEx = ex;
                                    return;
                                }
                            }
                            bSuccess = true;
                        }
                    }
                    else
                        //folder
                    {
                        // For the fol type nothing is copied: success means only that sSource
                        // exists as a directory.
                        if (!Directory.Exists(sSource))
                        {
                            bSuccess = false;
                            return;
                        }
                        else
                            bSuccess = true;

                    }

        }
        /// <summary>
        /// Fetches the tracked item and version into sTarget. Blob storage is tried first. Failing
        /// that, the blob is refreshed from the stored file when blob storage is on, and a local
        /// copy is made only when the stored file is newer than the target. Nothing is reported to
        /// the caller, and many errors are swallowed.
        /// </summary>
        public static void FileCopy(int nSourceTrackReference, int nSourceVersion, string sTarget)
        {
            bool bCurrent = false;
            // A zero track reference returns immediately.
            if (nSourceTrackReference == 0) return;
            string strSourceFolderName = string.Empty;
            string sFilePath = string.Empty;
            string sCurrentType = string.Empty;

            OleDbParameter[] arrParams = {
                                            new OleDbParameter("TrackReference", OleDbType.Integer) { Value = nSourceTrackReference },
                                            new OleDbParameter("Version", OleDbType.Integer) { Value = nSourceVersion }
                                        };
            KHData oKhd = null;
            try { oKhd = GetKHD(); }
            catch (Exception ex) { }
            if (oKhd == null) return;
            DataSet dsFileName = null;
            // This is the same lookup as in the upload overload. A query error is swallowed; with
            // no row, sCurrentType stays empty and the call returns at the type check below.
            try { dsFileName = oKhd.FillDataSetWithoutTransaction("[dbo].[ky_NETSPGetAzureDATInfo]", arrParams, false); }
            catch (Exception ex) { }
            if (dsFileName != null)
            {
                if (dsFileName.Tables != null)
                    if (dsFileName.Tables.Count > 0)
                        if (dsFileName.Tables[0].Rows != null)
                            if (dsFileName.Tables[0].Rows.Count > 0)
                            {
                                DataRow dr = dsFileName.Tables[0].Rows[0];
                                sFilePath = dr["FilePath"].ToString().Trim();
                                strSourceFolderName = dr["MatterUniqueID"].ToString().Trim() + @"\" + dr["TrackReference"].ToString().Trim();
                                sCurrentType = dr["Type"].ToString().Trim().ToLower();
                                if (Conversions.ToBoolean(dr["IsCurrent"]))
                                    strSourceFolderName += Path.GetExtension(sFilePath);
                                else
                                {
                                    strSourceFolderName = strSourceFolderName + @"_V" + dr["RetrievedVersion"].ToString().Trim() + Path.GetExtension(sFilePath);
                                    // bCurrent is set when IsCurrent is false. It selects the
                                    // versions folder below, matching how the upload overload uses
                                    // bIsOldVersion.
                                    bCurrent = true;
                                }
                                dr = null;
                            }
                try { dsFileName.Dispose(); } catch (Exception ex) { }
                dsFileName = null;
            }
            try { oKhd.Dispose(); } catch (Exception ex) { }
            oKhd = null;
            // No row, or a row with an empty Type, ends the call without touching sTarget.
            if (string.IsNullOrEmpty(sCurrentType))
                return;
            if (string.Compare(sCurrentType, "fol") != 0)
                if (Globals.UseAzureBlobStorage)
                {
                    if (string.IsNullOrEmpty(strSourceFolderName))
                        return;

                    KHAzureFunctions.AzureResult arTmp;
                    // The download writes into sTarget's directory under sTarget's file name.
                    // Success ends the call; any other result falls through to the local handling
                    // below.
                    if (bCurrent)
                        arTmp = KHAzureFunctions.AzureFunctions.DownloadDocumentFromAzureIfNewer(strSourceFolderName, Globals.AzureBlobStorageClientVersionsFolder, Path.GetDirectoryName(sTarget), Path.GetFileName(sTarget));
                    else
                    {
                        arTmp = KHAzureFunctions.AzureFunctions.DownloadDocumentFromAzureIfNewer(strSourceFolderName, Globals.AzureBlobStorageClientFolder, Path.GetDirectoryName(sTarget), Path.GetFileName(sTarget));
                    }
                    if (arTmp.ErrorCode == KHAzureFunctions.AzureResult.AzureResultCode.Success)
                        return;
                    // error -- if it's newer in blob storage, we replace it -- otherwise; it's the same or the file in blob storage does not exist
                }

            if (string.Compare(sCurrentType, "fol") != 0)
            {
                //regular file...
                if (!FileExists(sFilePath))
                    // file does not exist local and does not exist in Azure; jump out
                    return;
            }
            else
            {
                //folder
                if (File.Exists(sTarget))
                    // nothing needed; we already created this
                    return;

                // create empty fake folder to download files into
                string html = "<html><body>(folder)</body></html>";
                // The write error here is not caught and propagates to the caller, unlike most
                // errors in this method.
                File.WriteAllText(sTarget, html);
                return;
            }

            // update Azure Blob Storage first
            if (Globals.UseAzureBlobStorage)
            {
                // Reached only for a normal file whose stored FilePath exists. When blob storage
                // is on, that file is uploaded first and then downloaded again if newer. Any
                // exception in this sequence is swallowed, and control moves on to the local copy.
                try
                {
                    KHAzureFunctions.AzureResult arTmp;
                    if (bCurrent)
                        arTmp = KHAzureFunctions.AzureFunctions.UploadDocumentToAzure(sFilePath, strSourceFolderName, Globals.AzureBlobStorageClientVersionsFolder);
                    else
                    {
                        // Metadata goes only with uploads to the main client folder, as in the
                        // upload overload.
                        KHAzureFunctions.AzureMetaData oMetaData = GetAllFileMetadata(nSourceTrackReference, 0);
                        arTmp = KHAzureFunctions.AzureFunctions.UploadDocumentToAzure(sFilePath, strSourceFolderName, Globals.AzureBlobStorageClientFolder, oMetaData);
                    }
                    if (!string.IsNullOrEmpty(sCurrentType))
                        if (string.Compare(sCurrentType, "fol") != 0)
                        {
                           if (string.IsNullOrEmpty(strSourceFolderName))
                                return;

                            if (bCurrent)
                                arTmp = KHAzureFunctions.AzureFunctions.DownloadDocumentFromAzureIfNewer(strSourceFolderName, Globals.AzureBlobStorageClientVersionsFolder, Path.GetDirectoryName(sTarget), Path.GetFileName(sTarget));
                            else
                            {
                                arTmp = KHAzureFunctions.AzureFunctions.DownloadDocumentFromAzureIfNewer(strSourceFolderName, Globals.AzureBlobStorageClientFolder, Path.GetDirectoryName(sTarget), Path.GetFileName(sTarget));
                            }
                            // A successful download ends the call; any other result lets the local
                            // copy below run.
                            if (arTmp.ErrorCode == KHAzureFunctions.AzureResult.AzureResultCode.Success)
                                return;
                            // error -- if it's there, we will stop; otherwise we will copy over it below
                        }
                }
                catch (Exception ex) { }
            }

            // copy local files if they are newer than the target
            if (File.Exists(sTarget))
            {
                // jump to end if sTarget is newer; otherwise dlete it
                if (DateTime.Compare(File.GetLastWriteTime(sTarget), FileGetLastWriteTime(sFilePath)) < 0)
                {
                    // remove the target:
                    try
                    {
                        // Only a target strictly older than the stored file is replaced. For
                        // example, a target written at 10:00 and a source at 10:05 give a negative
                        // comparison, so the target is deleted and copied again, while equal times
                        // return. If the delete fails, the method returns and keeps the older
                        // target instead of copying over it.
                        DeleteFileHard(sTarget);
                    }
                    catch (Exception ex) { return; }
                }
                else
                    return;
            }

            // copy:
            try { LargeFileCopy(sFilePath, sTarget); } catch (Exception ex) { }

            //keep file creation date; modify dates;
            try { FileSetLastAccessTime(sTarget, FileGetLastAccessTime(sFilePath)); } catch (Exception ex) { }
            // Copying the source's last write time onto the target means the next call compares
            // equal times and skips the copy. Errors from the copy and from both date updates are
            // swallowed.
            try { FileSetLastWriteTime(sTarget, FileGetLastWriteTime(sFilePath)); } catch (Exception ex) { }
        }
    }
}
