/*
 * Makes local working copies of documents and resolves a document record to a file that can be
 * opened. FileGetLocal returns null when the source is missing and the source path unchanged when
 * FileUsesNetworkSecurity says no protection applies. Otherwise it copies the file into a new
 * tick-named subfolder under LocalPath, carries over its timestamps, restricts the folder, and,
 * while impersonating the configured account, grants the calling Windows user full control of the
 * copy. FileGetForOpen reads the record through a stored procedure, tries to download the file
 * from blob storage, then tries upload-and-download, and finally falls back to FileGetLocal.
 * UndoCheckoutByTrackReference runs a single stored procedure.
 */
using GalvoNix;
using KHAzureFunctions;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;

namespace GarlaZo
{
    public partial class NetworkSecurity
    {

        /// <summary>
        /// Return a local copy of the file specified.
        /// </summary>
        public static string FileGetLocal(string sFile, object oOwnerWindow, string sCurrentHandler)
        {

            // Passed by ref to every warning event so a handler can set it. It starts at zero on
            // each call, so it is shared only by the events raised during this one call.
            int nDoNotWarnInSession = 0;

            DateTime dCreationTime = default(DateTime);
            DateTime dAccessTime = default(DateTime);
            DateTime dLastwriteTime = default(DateTime);

            string sCurrentUser = null;

            // The caller's account name is read before any impersonation starts, so the access
            // rule added later names the caller and not the impersonated account. If the lookup
            // fails the name becomes an empty string.
            try
            {
                sCurrentUser = WindowsIdentity.GetCurrent().Name;
            }
            catch (Exception exc)
            {
                sCurrentUser = string.Empty;
            }

            string sLocalPath;
            ImpersonationClass oImpersonate;

            try
            {
                // Return convention: null means the source does not exist, the unchanged path
                // means no network security applies, and an empty string means failure. An
                // exception in either check is logged and also gives an empty string.
                if (!FileExists(sFile))
                {
                    return null;
                }

                if (!FileUsesNetworkSecurity(sFile))
                {
                    return sFile;
                }
            }
            catch (Exception exc)
            {
                LogHandledErrorEvent?.Invoke(exc);

                return string.Empty;
            }

            // LocalPath is the root folder for all copies. It is created if missing, and its
            // existence is checked again after the try because DirectoryCreate could return
            // without throwing and still not leave a folder.
            sLocalPath = LocalPath;
            try
            {
                if (!DirectoryExists(sLocalPath))
                {
                    DirectoryCreate(sLocalPath);
                }
            }
            catch (Exception exc)
            {
                LogDebugErrorEvent?.Invoke(exc, "Globals.CheckoutDocument", "Create Checkout Folder");
                CannotCheckoutDocumentCreateFolderEvent?.Invoke(oOwnerWindow, sLocalPath, exc.Message, ref nDoNotWarnInSession);
                return string.Empty;
            }

            if (!DirectoryExists(sLocalPath))
            {
                CannotCheckoutDocumentCreateFolderEvent?.Invoke(oOwnerWindow, sLocalPath, "Folder was not created. No errors were reported", ref nDoNotWarnInSession);
                return string.Empty;
            }

            // The root gets its access set before the per-copy subfolder is created inside it.
            DirectorySetAccessToCDUser(sLocalPath);

            oImpersonate = null;

            // Each call gets its own subfolder named "Local" plus the current tick count, so
            // copies of files with the same name do not overwrite each other. If two calls land in
            // the same tick, the existence check lets the second call reuse that folder.
            sLocalPath = Path.Combine(sLocalPath, "Local" + DateTime.Now.Ticks.ToString());

            try
            {
                if (!DirectoryExists(sLocalPath))
                {
                    DirectoryCreate(sLocalPath);
                }
            }
            catch (Exception exc)
            {
                LogDebugErrorEvent?.Invoke(exc, "Globals.CheckoutDocument", "Create Checkout Folder");
                CannotCheckoutDocumentCreateFolderEvent?.Invoke(oOwnerWindow, sLocalPath, exc.Message, ref nDoNotWarnInSession);

                return string.Empty;
            }

            if (!DirectoryExists(sLocalPath))
            {
                CannotCheckoutDocumentCreateFolderEvent?.Invoke(oOwnerWindow, sLocalPath, "Folder was not created. No errors were reported", ref nDoNotWarnInSession);
                return string.Empty;
            }

            DirectorySetAccessToCDUser(sLocalPath);

            // The copy keeps the source file name. For example, \\server\share\brief.docx becomes
            // <LocalPath>\Local<ticks>\brief.docx.
            sLocalPath = Path.Combine(sLocalPath, Path.GetFileName(sFile));

            try
            {
                // Everything from the copy through the access rule sits in one try. Any failure
                // here that is not caught locally ends impersonation, is logged, raises the
                // copy-fail event and returns an empty string.
                FileCopy(sFile, false, sLocalPath, false, false);

                try
                {
                    // The three source timestamps are read independently. One that cannot be read
                    // stays default(DateTime) and is still passed to its setter below.
                    dCreationTime = FileGetCreationTime(sFile);
                }
                catch (Exception exc)
                {
                    // This sits well if we can't retrieve the original file date.
                }

                try
                {
                    dAccessTime = FileGetLastAccessTime(sFile);
                }
                catch (Exception exc)
                {
                    // This sits well if we can't retrieve the original file date.
                }

                try
                {
                    dLastwriteTime = FileGetLastWriteTime(sFile);
                }
                catch (Exception exc)
                {
                    // This sits well if we can't retrieve the original file date.
                }

                // Each setter has its own try, so one failed timestamp neither blocks the others
                // nor aborts the copy.
                try
                {
                    FileSetCreationTime(sLocalPath, dCreationTime);
                }
                catch (Exception exc)
                {
                }
                try
                {
                    FileSetLastAccessTime(sLocalPath, dAccessTime);
                }
                catch (Exception exc)
                {
                }
                try
                {
                    FileSetLastWriteTime(sLocalPath, dLastwriteTime);
                }
                catch (Exception exc)
                {
                }

                // The per-copy subfolder is restricted only after the file and its timestamps are
                // written. The access change on the file then runs under impersonation.
                DirectoryRestrictAccessToCDUser(Path.GetDirectoryName(sLocalPath));

                // If StartImpersonation throws, the error is swallowed and the access-rule steps
                // run under the caller's own identity.
                oImpersonate = new ImpersonationClass(string.Empty);

                try
                {
                    oImpersonate.StartImpersonation(ClientDocumentsSecurityUser, ClientDocumentsSecurityDomain, ClientDocumentsSecurityPassword);
                }
                catch (Exception exc)
                {
                }


                FileInfo oFileInfo = null;
                FileSecurity oFileSecurity = null;
                oFileInfo = new FileInfo(sLocalPath);
                try
                {
                    // If the current access list cannot be read, the rule is added to a fresh
                    // FileSecurity instead of the file's existing one.
                    oFileSecurity = oFileInfo.GetAccessControl();
                }
                catch (Exception exc)
                {
                    // Do nothing
                }

                if (oFileSecurity == null)
                {
                    oFileSecurity = new FileSecurity();
                }

                // Full control is granted on the copy to the name captured at the start, with no
                // inheritance flags because the target is a file. An exception here or from
                // SetAccessControl goes to the outer catch, so the method reports failure even
                // though the file was copied.
                oFileSecurity.AddAccessRule(new FileSystemAccessRule(sCurrentUser, FileSystemRights.FullControl, InheritanceFlags.None, PropagationFlags.None, AccessControlType.Allow));
                oFileInfo.SetAccessControl(oFileSecurity);

                try
                {
                    // Disposing ends the impersonation. It runs here when the access list was set
                    // without an exception; on the failure path it is disposed in the catch below.
                    oImpersonate.Dispose();
                }
                catch (Exception exc)
                {
                }

            }
            catch (Exception exc)
            {
                try
                {
                    // The null check is needed because the failure may come before the
                    // impersonation object exists, for example in FileCopy.
                    oImpersonate?.Dispose();
                }
                catch (Exception)
                {
                }

                LogDebugErrorEvent?.Invoke(exc, "Globals.CheckoutDocument", "Copy Local");
                // The event receives the intended path of the copy, which may not exist at this
                // point.
                CannotCheckoutDocumentLocalCopyFailEvent?.Invoke(oOwnerWindow, sLocalPath, exc.Message, ref nDoNotWarnInSession);

                return string.Empty;
            }

            // Catches a copy step that reported no error but left no file behind.
            if (!FileExists(sLocalPath))
            {
                CannotCheckoutDocumentLocalCopyFailEvent?.Invoke(oOwnerWindow, sLocalPath, "No local copy created, no error reported.", ref nDoNotWarnInSession);
                return string.Empty;
            }

            return sLocalPath;
        }

		/// <summary>
		/// Azure-friendly version of the FileGetForOpen() metehod.
		/// </summary>
		public static string FileGetForOpen(int nSourceTrackReference, int nSourceVersion, string sTarget)
        {

            // Set when the record says the requested version is not current. It selects the
            // versions container and the "_V" blob name suffix.
            bool bRetrieveVersion = false;

            // A zero track reference means there is no document, so no database work is done.
            if (nSourceTrackReference == 0)
            {
                return string.Empty; //We don't have a file
            }

            string sMatterUniqueID = string.Empty;
            string sFile = string.Empty;
            string sType = string.Empty;

            // Both values are bound as integers. OleDb passes parameters by position, so their
            // order matters.
            OleDbParameter[] oParam = { new OleDbParameter("TrackReference", OleDbType.Integer), new OleDbParameter("Version", OleDbType.Integer) };

            oParam[0].Value = nSourceTrackReference;
            oParam[1].Value = nSourceVersion;

            KHData oKHD = null;

            try
            {
                // If the data object cannot be obtained, the error is swallowed and an empty
                // string is returned.
                oKHD = GetKHD();
            }
            catch (Exception exc)
            {
            }

            if (oKHD == null)
            {
                return string.Empty;
            }

            DataSet dsFileVersion = null;

            try
            {
                // If the query fails the dataset stays null and sType stays empty. Every
                // type-based branch below is then skipped, and the method ends in FileGetLocal
                // with an empty path.
                dsFileVersion = oKHD.FillDataSetWithoutTransaction("[dbo].[ky_NETSPGetAzureDATInfo]", oParam);
            }
            catch (Exception exc)
            {
            }

            if (dsFileVersion != null)
            {
                if (dsFileVersion.Tables != null)
                {
                    if (dsFileVersion.Tables.Count > 0)
                    {
                        if (dsFileVersion.Tables[0].Rows != null)
                        {
                            if (dsFileVersion.Tables[0].Rows.Count > 0)
                            {
                                // Only the first row is used.
                                DataRow oDataRow = dsFileVersion.Tables[0].Rows[0];

                                sFile = oDataRow["FilePath"].ToString().Trim();

                                // Builds the blob name from the matter ID and track reference. For
                                // example, matter "M100", track 42 and file "C:\Docs\brief.docx"
                                // give "M100\42.docx" when current, and "M100\42_V3.docx" when not
                                // current and RetrievedVersion is 3.
                                sMatterUniqueID = oDataRow["MatterUniqueID"].ToString().Trim() + @"\" + oDataRow["TrackReference"].ToString().Trim();

                                // The type is lowercased here, and the value "fol" is treated as a
                                // folder record in every later check.
                                sType = oDataRow["Type"].ToString().Trim().ToLower();

                                if (Conversions.ToBoolean(oDataRow["IsCurrent"]))
                                {
                                    sMatterUniqueID += Path.GetExtension(sFile);
                                }
                                else
                                {
                                    sMatterUniqueID = sMatterUniqueID + "_V" + oDataRow["RetrievedVersion"].ToString().Trim() + Path.GetExtension(sFile);
                                    bRetrieveVersion = true;
                                }

                                oDataRow = null;
                            }
                        }
                    }
                }

                // The dataset and then the data object are disposed whether or not a row was
                // found, each inside its own try.
                try
                {
                    dsFileVersion.Dispose();
                }
                catch (Exception exc)
                {
                    // Do Nothing
                }


                dsFileVersion = null;
            }


            try
            {
                oKHD.Dispose();
            }
            catch (Exception exc)
            {
                // Do Nothing
            }

            oKHD = null;

            //Azure version...
            if (!string.IsNullOrEmpty(sType))
            {
                if (sType != "fol")
                {
                    // First stage: with blob storage on, the method tries to download the blob
                    // into the target. A success returns the local path; a failure falls through
                    // to the later stages.
                    if (Globals.UseAzureBlobStorage == true)
                    {
                        if (string.IsNullOrEmpty(sMatterUniqueID))
                        {
                            if (FileExists(sFile))
                            {
                                return sFile;
                            }

                            return string.Empty;
                        }

                        AzureResult oAzureResult;

                        //Make sure its not a folder...

                        bool bIsFolder = false;

                        try
                        {
                            // sTarget may be an existing folder or a file path. If
                            // Directory.Exists throws, the target is treated as a file path.
                            if (Directory.Exists(sTarget))
                            {
                                bIsFolder = true;
                            }
                        }
                        catch (Exception exc)
                        {

                        }

                        if (bIsFolder == false)
                        {
                            // For a file-path target, the file lands in the target's folder with
                            // the target's base name and the source's extension. For example,
                            // C:\Temp\open.tmp and brief.docx give C:\Temp\open.docx.
                            if (bRetrieveVersion)
                            {
                                // The version and current branches differ only in the container:
                                // version blobs come from the versions folder, current ones from
                                // the client folder.
                                oAzureResult = AzureFunctions.DownloadDocumentFromAzureIfNewer(sMatterUniqueID, Globals.AzureBlobStorageClientVersionsFolder, System.IO.Path.GetDirectoryName(sTarget), Path.GetFileNameWithoutExtension(sTarget) + Path.GetExtension(sFile));
                                if (oAzureResult.ErrorCode == AzureResult.AzureResultCode.Success)
                                {
                                    return Path.Combine(System.IO.Path.GetDirectoryName(sTarget), Path.GetFileNameWithoutExtension(sTarget) + Path.GetExtension(sFile));
                                }
                            }
                            else
                            {
                               
                                oAzureResult = AzureFunctions.DownloadDocumentFromAzureIfNewer(sMatterUniqueID, Globals.AzureBlobStorageClientFolder, System.IO.Path.GetDirectoryName(sTarget), Path.GetFileNameWithoutExtension(sTarget) + Path.GetExtension(sFile));
                                if (oAzureResult.ErrorCode == AzureResult.AzureResultCode.Success)
                                {
                                    return Path.Combine(System.IO.Path.GetDirectoryName(sTarget), Path.GetFileNameWithoutExtension(sTarget) + Path.GetExtension(sFile));
                                }
                            }
                        }
                        else
                        {
                            if (bRetrieveVersion)
                            {
                                // For a folder target, the download keeps the source file name
                                // inside that folder.
                                oAzureResult = AzureFunctions.DownloadDocumentFromAzureIfNewer(sMatterUniqueID, Globals.AzureBlobStorageClientVersionsFolder, sTarget, Path.GetFileName(sFile));
                                if (oAzureResult.ErrorCode == AzureResult.AzureResultCode.Success)
                                {
                                    return Path.Combine(sTarget, Path.GetFileName(sFile));
                                }
                            }
                            else
                            {
                                oAzureResult = AzureFunctions.DownloadDocumentFromAzureIfNewer(sMatterUniqueID, Globals.AzureBlobStorageClientFolder, sTarget, Path.GetFileName(sFile));
                                if (oAzureResult.ErrorCode == AzureResult.AzureResultCode.Success)
                                {
                                    return Path.Combine(sTarget, Path.GetFileName(sFile));
                                }
                            }

                            //Fall back to standard methodology.
                        }
                    }
                }
            }

            // Second stage: a document must still exist at its recorded path, or an empty string
            // is returned. A folder record returns its own path if the folder exists, and is never
            // copied or uploaded.
            if (!string.IsNullOrEmpty(sType))
            {
                if (sType != "fol")
                {
                    if (!FileExists(sFile))
                    {
                        return string.Empty;
                    }
                }
                else
                {
                    if (DirectoryExists(sFile))
                    {
                        return sFile;
                    }

                    return string.Empty;
                }
            }

            //Local copy...

            if (Globals.UseAzureBlobStorage == true)
            {
                // Third stage: the source is uploaded under the blob name and then downloaded into
                // the target by the same rules as the first stage. Any exception is swallowed and
                // control falls through to the local copy.
                try
                {
                    if (!string.IsNullOrEmpty(sType))
                    {
                        if (sType != "fol")
                        {

                            AzureResult oAzureResult;



                            if (bRetrieveVersion)
                            {
                                oAzureResult = AzureFunctions.UploadDocumentToAzure(sFile, sMatterUniqueID, Globals.AzureBlobStorageClientVersionsFolder);
                            }
                            else
                            {
                                // Only current documents are uploaded with metadata gathered for
                                // the track reference; versions are uploaded without it.
                                AzureMetaData oAzureMetaData = GetAllFileMetadata(nSourceTrackReference);
                                oAzureResult = AzureFunctions.UploadDocumentToAzure(sFile, sMatterUniqueID, Globals.AzureBlobStorageClientFolder, oAzureMetaData);
                            }

                            if (oAzureResult.ErrorCode == AzureResult.AzureResultCode.Success)
                            {
                                bool bIsFolder = false;

                                try
                                {
                                    if (Directory.Exists(sTarget))
                                    {
                                        bIsFolder = true;
                                    }
                                }
                                catch (Exception exc)
                                {

                                }


                                if (bIsFolder == false)
                                {

                                    if (bRetrieveVersion)
                                    {

                                        oAzureResult = AzureFunctions.DownloadDocumentFromAzureIfNewer(sMatterUniqueID, Globals.AzureBlobStorageClientVersionsFolder, System.IO.Path.GetDirectoryName(sTarget), Path.GetFileNameWithoutExtension(sTarget) + Path.GetExtension(sFile));
                                        if (oAzureResult.ErrorCode == AzureResult.AzureResultCode.Success)
                                        {
                                            return Path.Combine(System.IO.Path.GetDirectoryName(sTarget), Path.GetFileNameWithoutExtension(sTarget) + Path.GetExtension(sFile));
                                        }
                                    }
                                    else
                                    {
                                        oAzureResult = AzureFunctions.DownloadDocumentFromAzureIfNewer(sMatterUniqueID, Globals.AzureBlobStorageClientFolder, System.IO.Path.GetDirectoryName(sTarget), Path.GetFileNameWithoutExtension(sTarget) + Path.GetExtension(sFile));
                                        if (oAzureResult.ErrorCode == AzureResult.AzureResultCode.Success)
                                        {
                                            return Path.Combine(System.IO.Path.GetDirectoryName(sTarget), Path.GetFileNameWithoutExtension(sTarget) + Path.GetExtension(sFile));
                                        }
                                    }
                                }
                                else
                                {
                                    if (bRetrieveVersion)
                                    {
                                        oAzureResult = AzureFunctions.DownloadDocumentFromAzureIfNewer(sMatterUniqueID, Globals.AzureBlobStorageClientVersionsFolder, sTarget, Path.GetFileName(sFile));
                                        if (oAzureResult.ErrorCode == AzureResult.AzureResultCode.Success)
                                        {
                                            return Path.Combine(sTarget, Path.GetFileName(sFile));
                                        }
                                    }
                                    else
                                    {
                                        oAzureResult = AzureFunctions.DownloadDocumentFromAzureIfNewer(sMatterUniqueID, Globals.AzureBlobStorageClientFolder, sTarget, Path.GetFileName(sFile));
                                        if (oAzureResult.ErrorCode == AzureResult.AzureResultCode.Success)
                                        {
                                            return Path.Combine(sTarget, Path.GetFileName(sFile));
                                        }
                                    }



                                    //Fall back to standard methodology.
                                }

                            }


                        }
                    }
                }
                catch (Exception exc)
                {

                }
            }

            // Final fallback: the one-argument FileGetLocal, whose result (null, an empty string
            // or a path) is returned as it stands.
            return FileGetLocal(sFile);
        }

		/// <summary>
		/// Return a local copy of the file specified.
		/// </summary>
		public static string FileGetLocal(string sFile)
		{

			// Follows the same steps as the three-argument FileGetLocal, but it raises no warning
			// events. Only a failure in the first existence or security check is logged, and every
			// later failure just returns an empty string.
			DateTime dCreationTime = default(DateTime);
			DateTime dAccessTime = default(DateTime);
			DateTime dLastwriteTime = default(DateTime);

			string sCurrentUser = null;

			try
			{
				sCurrentUser = WindowsIdentity.GetCurrent().Name;
			}
			catch (Exception exc)
			{
				sCurrentUser = string.Empty;
			}

			string sLocalPath;
			ImpersonationClass oImpersonate;

			try
			{
				if (!FileExists(sFile))
				{
					return null;
				}

				if (!FileUsesNetworkSecurity(sFile))
				{
					return sFile;
				}
			}
			catch (Exception exc)
			{
				LogHandledErrorEvent?.Invoke(exc);

				return string.Empty;
			}

			sLocalPath = LocalPath;
			try
			{
				if (!DirectoryExists(sLocalPath))
				{
					DirectoryCreate(sLocalPath);
				}
			}
			catch (Exception exc)
			{
				return string.Empty;
			}

			if (!DirectoryExists(sLocalPath))
			{
				return string.Empty;
			}

			DirectorySetAccessToCDUser(sLocalPath);

			oImpersonate = null;

			// As in the other overload, each call gets a fresh subfolder named with the current
			// tick count.
			sLocalPath = Path.Combine(sLocalPath, "Local" + DateTime.Now.Ticks.ToString());

			try
			{
				if (!DirectoryExists(sLocalPath))
				{
					DirectoryCreate(sLocalPath);
				}
			}
			catch (Exception exc)
			{
				return string.Empty;
			}

			if (!DirectoryExists(sLocalPath))
			{
				return string.Empty;
			}

			DirectorySetAccessToCDUser(sLocalPath);

			sLocalPath = Path.Combine(sLocalPath, Path.GetFileName(sFile));

			try
			{
				FileCopy(sFile, false, sLocalPath, false, false);

				try
				{
					dCreationTime = FileGetCreationTime(sFile);
				}
				catch (Exception exc)
				{
					// This sits well if we can't retrieve the original file date.
				}

				try
				{
					dAccessTime = FileGetLastAccessTime(sFile);
				}
				catch (Exception exc)
				{
					// This sits well if we can't retrieve the original file date.
				}

				try
				{
					dLastwriteTime = FileGetLastWriteTime(sFile);
				}
				catch (Exception exc)
				{
					// This sits well if we can't retrieve the original file date.
				}

				try
				{
					FileSetCreationTime(sLocalPath, dCreationTime);
				}
				catch (Exception exc)
				{
				}
				try
				{
					FileSetLastAccessTime(sLocalPath, dAccessTime);
				}
				catch (Exception exc)
				{
				}
				try
				{
					FileSetLastWriteTime(sLocalPath, dLastwriteTime);
				}
				catch (Exception exc)
				{
				}

				// The subfolder is restricted after the copy and timestamps are written, and
				// before impersonation begins.
				DirectoryRestrictAccessToCDUser(Path.GetDirectoryName(sLocalPath));

				oImpersonate = new ImpersonationClass(string.Empty);

				try
				{
					// An impersonation failure is swallowed, so the access change then runs as the
					// caller.
					oImpersonate.StartImpersonation(ClientDocumentsSecurityUser, ClientDocumentsSecurityDomain, ClientDocumentsSecurityPassword);
				}
				catch (Exception exc)
				{
				}


				FileInfo oFileInfo = null;
				FileSecurity oFileSecurity = null;
				oFileInfo = new FileInfo(sLocalPath);
				try
				{
					oFileSecurity = oFileInfo.GetAccessControl();
				}
				catch (Exception exc)
				{
					// Do nothing
				}

				if (oFileSecurity == null)
				{
					oFileSecurity = new FileSecurity();
				}

				// Grants the captured caller name full control on the copy. A failure here goes to
				// the catch below and returns an empty string, even though the file exists.
				oFileSecurity.AddAccessRule(new FileSystemAccessRule(sCurrentUser, FileSystemRights.FullControl, InheritanceFlags.None, PropagationFlags.None, AccessControlType.Allow));
				oFileInfo.SetAccessControl(oFileSecurity);
				try
				{
					oImpersonate.Dispose();
				}
				catch (Exception exc)
				{
				}

			}
			catch (Exception exc)
			{
				try
				{
					// Null when the failure happened before the impersonation object was created.
					oImpersonate?.Dispose();
				}
				catch (Exception)
				{
				}

				return string.Empty;
			}

			if (!FileExists(sLocalPath))
			{
				return string.Empty;
			}

			return sLocalPath;
		}

		/// <summary>
		/// Remove the record of an undone checkout.
		/// </summary>
		public static void UndoCheckoutByTrackReference(int nTrackReference, string sCurrentHandler)
        {
            // The handler parameter is declared as VarChar with size 10, and the track reference
            // as an integer.
            OleDbParameter[] oParam = { new OleDbParameter("TrackReference", OleDbType.Integer), new OleDbParameter("Handler", OleDbType.VarChar, 10) };

            oParam[0].Value = nTrackReference;
            oParam[1].Value = sCurrentHandler;

            KHData oKHD = null;

            try
            {
                oKHD = GetKHD();
            }
            catch (Exception exc)
            {
            }

            // If no connection could be made the stored procedure is skipped silently; an error
            // from the procedure itself closes the connection and is passed on.
            if (oKHD != null)
            {
                try
                {
                    oKHD.ExecuteNonQuery("[dbo].[ky_NETSPUndoCheckout]", oParam);
                }
                catch
                {
                    try { oKHD.CloseConnection(); } catch (Exception) { }
                    try { oKHD.Dispose(); } catch (Exception) { }
                    // throw; rethrows the original exception with its stack trace, after the
                    // connection has been closed and disposed.
                    throw;
                }
            }

            try
            {
                // On the normal path the connection is closed and then disposed, each in its own
                // try so a failure in closing does not skip disposal.
                oKHD.CloseConnection();
            }
            catch (Exception exc)
            {

            }

            try
            {
                oKHD.Dispose();
            }
            catch (Exception exc)
            {

            }

            oKHD = null;
        }
    }
}
