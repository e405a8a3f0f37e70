namespace GarlaZo
{
	using System;
	using System.Data;
	using System.Data.OleDb;
	using System.IO;
	using System.Security.AccessControl;
	using System.Security.Principal;

	using Microsoft.VisualBasic.CompilerServices;

	using global::GalvoNix;


	// -------------------------------------------------------
	public partial class NetworkSecurity
	{
		// ------------------------------------------------------------------------
		public static void DirectorySetLastWriteTime(string sPath, DateTime oDate)
		{
			// Impersonation starts before the path check, so every exit below disposes oImp before
			// it throws. Any failure is held in returnValue and thrown only after the
			// impersonation has ended.
			Exception returnValue = null;
			ImpersonationClass oImp = new ImpersonationClass(sPath);
			oImp.StartImpersonation();

			if (string.IsNullOrEmpty(sPath))
			{
				try
				{
					var oReturn = new Exception("No path specified");
					try
					{
						LogError(oReturn, string.Empty);
					}
					catch
					{
					}
					returnValue = oReturn;
				}
				catch
				{
				}

				if (oImp is not null)
				{
					try
					{
						oImp.Dispose();
					}
					catch
					{
					}

					oImp = null;
				}

				if (returnValue is not null)
					throw returnValue;
			}
			else
			{
				try
				{
					// This runs under the impersonated identity, so network shares are reached
					// with that user's rights.
					Directory.SetLastWriteTime(sPath, oDate);
				}
				catch (Exception ex)
				{
					Exception oReturn = ex;
					returnValue = oReturn;
				}

				if (oImp is not null)
				{
					try
					{
						oImp.Dispose();
					}
					catch
					{
					}

					oImp = null;
				}

				if (returnValue is not null)
					throw returnValue;
			}
		}

		// ------------------------------------------------------------------------
		public static void DirectorySetLastWriteTimeUtc(string sPath, DateTime oDate)
		{
			// This works the same way as DirectorySetLastWriteTime, but the date is taken as UTC.
			Exception returnValue = null;
			ImpersonationClass oImp = new ImpersonationClass(sPath);
			oImp.StartImpersonation();

			if (string.IsNullOrEmpty(sPath))
			{
				try
				{
					var oReturn = new Exception("No path specified");
					try
					{
						LogError(oReturn, string.Empty);
					}
					catch
					{
					}
					returnValue = oReturn;
				}
				catch
				{
				}

				if (oImp is not null)
				{
					try
					{
						oImp.Dispose();
					}
					catch
					{
					}

					oImp = null;
				}

				if (returnValue is not null)
					throw returnValue;
			}
			else
			{
				try
				{
					Directory.SetLastWriteTimeUtc(sPath, oDate);
				}
				catch (Exception ex)
				{
					Exception oReturn = ex;
					returnValue = oReturn;
				}

				if (oImp is not null)
				{
					try
					{
						oImp.Dispose();
					}
					catch
					{
					}

					oImp = null;
				}

				if (returnValue is not null)
					throw returnValue;
			}
		}

		// ------------------------------------------------------------------------
		private static void DirectorySetAccessToCDUser(string sPath)
		{
			// Grants ClientDocumentsSecurityUserName full control on the folder and everything
			// below it. It does nothing when impersonation would be needed, when folder security
			// is off, or when no security user is configured.
			Exception returnValue = null;
			string snDomain;
			ImpersonationClass oImp;
			DirectoryInfo oInfo;
			DirectorySecurity oSecurity;

			try
			{
				// If the current Windows identity can't be read, the method throws before touching
				// the folder.
				snDomain = WindowsIdentity.GetCurrent().Name;
			}
			catch (Exception ex)
			{
				Exception oReturn = ex;
				returnValue = oReturn;
			}

			if (returnValue is not null)
				throw returnValue;

			oImp = new ImpersonationClass(sPath);
			// Paths that need impersonation are left unchanged; only paths reachable under the
			// process's own identity get their permissions edited.
			if (oImp.MustImpersonate)
			{
				try
				{
					oImp.Dispose();
				}
				catch
				{
				}
				// Can't set on domain file-share drives;
				// we'll really only use this for mapped drives
				// and all normal UNC paths that we'll be looking for.
				return;
			}
			else
			{
				try
				{
					oImp.Dispose();
				}
				catch
				{
				}

				oImp = null;

				if (string.IsNullOrEmpty(sPath))
				{
					try
					{
						var oReturn = new Exception("No path specified");
						try
						{
							LogError(oReturn, string.Empty);
						}
						catch
						{
						}
						returnValue = oReturn;
					}
					catch
					{
					}

					if (returnValue is not null)
						throw returnValue;
				}
				else if (UseClientDocumentFolderSecurity == false)
				{
					// Not meant to restrict access to the folder, so don't add any specific permissions.
					return;
				}
				else
				{
					if (string.IsNullOrEmpty(ClientDocumentsSecurityUser))
					{
						// No specific user specified to grant access, just leave the permissions as they are.
						return;
					}
					else
					{
						oInfo = null;
						oSecurity = null;
						try
						{
							oInfo = new DirectoryInfo(sPath);
							try
							{
								// If the ACL can't be read, an empty DirectorySecurity is used
								// instead, so the rules below still get added.
								oSecurity = oInfo.GetAccessControl();
							}
							catch
							{
							}

							if (oSecurity is null)
								oSecurity = new DirectorySecurity();

							AuthorizationRuleCollection oAccessRules = null;
							if (oSecurity is not null)
							{
								try
								{
									// Only explicit rules are read here (inherited ones are
									// excluded), so the check below looks only at rules set
									// directly on this folder.
									oAccessRules = oSecurity.GetAccessRules(true, false, typeof(NTAccount));
									// Changed to not inherit the access rules from higher up the directory tree (true, false).
									// This was causing the IIS_IUSRS and other rules to cause a duplicate entry that couldn't be
									// removed later and needed to be explicitly added (not inherit) and followed by a remove.
								}
								catch (Exception ex)
								{
								}
							}

							if (oAccessRules is not null)
							{
								if (oAccessRules.Count > 0)
								{
									foreach (AccessRule oAccessRule in oAccessRules)
									{
										// If an explicit Allow FullControl rule for the user
										// already exists, the folder is returned unchanged. Any
										// other rule for the user does not stop the two rules
										// below from being added.
										if (oAccessRule.IdentityReference.Value == ClientDocumentsSecurityUserName)
										{
											bool bRemove = false;
											if (oAccessRule.AccessControlType == AccessControlType.Allow)
											{
												if (oAccessRule is FileSystemAccessRule)
												{
													if ((oAccessRule as FileSystemAccessRule).FileSystemRights == FileSystemRights.FullControl)
													{
														bRemove = true;
														// ' already with these rights on the space.
													}
												}
											}

											if (bRemove)
											{
												oSecurity = null;
												oInfo = null;
												return;
											}
										}
									}
								}
							}

							// This rule will cause the access to be removed from sub-folders.
							oSecurity.AddAccessRule(new FileSystemAccessRule(ClientDocumentsSecurityUserName, FileSystemRights.FullControl, InheritanceFlags.None, PropagationFlags.NoPropagateInherit, AccessControlType.Allow));
							// This rule will grant the access to any sub-folders.
							oSecurity.AddAccessRule(new FileSystemAccessRule(ClientDocumentsSecurityUserName, FileSystemRights.FullControl, InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit, PropagationFlags.InheritOnly, AccessControlType.Allow));
							// The two rules split the grant: the first covers this folder only and
							// the second is inherit-only for child folders and files. Together
							// they give full control on the folder and all its descendants.
							oInfo.SetAccessControl(oSecurity);
						}
						catch (Exception ex)
						{
							Exception oReturn = ex;
							returnValue = oReturn;
						}

						oSecurity = null;
						oInfo = null;
						if (returnValue is not null)
							throw returnValue;
					}
				}
			}
		}

		// ------------------------------------------------------------------------
		private static void DirectoryRestrictAccessToCDUser(string sPath)
		{
			// Leaves ClientDocumentsSecurityUserName's Allow FullControl as the only access on the
			// folder. It returns early under the same conditions as DirectorySetAccessToCDUser.
			Exception returnValue = null;
			string snDomain;
			ImpersonationClass oImp;
			DirectoryInfo oInfo;
			DirectorySecurity oSecurity;

			try
			{
				snDomain = WindowsIdentity.GetCurrent().Name;
			}
			catch (Exception ex)
			{
				Exception oReturn = ex;
				returnValue = oReturn;
			}

			if (returnValue is not null)
				throw returnValue;

			oImp = null;
			oImp = new ImpersonationClass(sPath);
			if (oImp.MustImpersonate)
			{
				try
				{
					oImp.Dispose();
				}
				catch
				{
				}
				// Can't set on domain file-share drives;
				// we'll really only use this for mapped drives
				// and all normal UNC paths that we'll be looking for.
				return;
			}
			else
			{
				try
				{
					oImp.Dispose();
				}
				catch
				{
				}

				oImp = null;

				if (string.IsNullOrEmpty(sPath))
				{
					try
					{
						var oReturn = new Exception("No path specified");
						try
						{
							LogError(oReturn, string.Empty);
						}
						catch
						{
						}
						returnValue = oReturn;
					}
					catch
					{
					}

					if (returnValue is not null)
						throw returnValue;
				}
				else if (UseClientDocumentFolderSecurity == false)
				{
					// Not meant to restrict access to the folder, so don't add any specific permissions.
					return;
				}
				else
				{
					if (string.IsNullOrEmpty(ClientDocumentsSecurityUser))
					{
						// No specific user specified to TAKE WAY access to, just leave the permissions as they are.
						return;
					}
					else
					{
						// Restrict access to the specific known file processing user - impersonate it (it's the only one with access).
						oImp = new ImpersonationClass(string.Empty);
						// The ACL is read and written as the security user. As the comment above
						// says, that user may be the only one with access to the folder.
						oImp.StartImpersonation(ClientDocumentsSecurityUser, ClientDocumentsSecurityDomain, ClientDocumentsSecurityPassword);

						oInfo = null;
						oSecurity = null;

						try
						{
							oInfo = new DirectoryInfo(sPath);
							try
							{
								oSecurity = oInfo.GetAccessControl();
							}
							catch
							{
								// Folder Not Found / Inaccessible
							}

							if (oSecurity is null)
								oSecurity = new DirectorySecurity();

							AuthorizationRuleCollection oAccessRules = null;
							if (oSecurity is not null)
							{
								// Inheritance is turned off and inherited rules are not kept
								// (true, false), so permissions from parent folders stop applying.
								oSecurity.SetAccessRuleProtection(true, false); // Disable Inheritance

								try
								{
									// Both explicit and inherited rules are listed here, and each
									// one that fails the test below is removed.
									oAccessRules = oSecurity.GetAccessRules(true, true, typeof(NTAccount));
								}
								catch (Exception ex)
								{
								}
							}

							if (oAccessRules is not null)
							{
								if (oAccessRules.Count > 0)
								{
									foreach (AccessRule oAccessRule in oAccessRules)
									{
										if (oAccessRule is not null)
										{
											// A rule is removed by default; it is kept only if it
											// is an Allow FullControl FileSystemAccessRule for the
											// security user.
											bool bRemove = true;
											if (oAccessRule.IdentityReference.Value == ClientDocumentsSecurityUserName)
											{
												if (oAccessRule.AccessControlType == AccessControlType.Allow)
												{
													if (oAccessRule is FileSystemAccessRule)
													{
														if ((oAccessRule as FileSystemAccessRule).FileSystemRights == FileSystemRights.FullControl)
														{
															bRemove = false;
														}
													}
												}
											}

											if (bRemove == true)
											{
												oSecurity.RemoveAccessRule((FileSystemAccessRule)oAccessRule);
											}
										}
									}
								}
							}

							oInfo.SetAccessControl(oSecurity);
						}
						catch (Exception ex)
						{
							Exception oReturn = ex;
							returnValue = oReturn;
						}

						oSecurity = null;
						oInfo = null;
						try
						{
							// Impersonation is ended before any held error is rethrown, so the
							// caller gets its own identity back.
							oImp.Dispose();
						}
						catch
						{
						}

						oImp = null;
						if (returnValue is not null)
							throw returnValue;
					}
				}
			}
		}

		// ---------------------------------------------------------------------------------------------
		public static bool FileExists(int nSourceMatterUniqueID, int nSourceTrackreference, int nSourceVersion, string sPath)
		{
			// A TrackReference of zero skips the database and blob lookup and uses a plain file
			// check on sPath.
			if (nSourceTrackreference != 0)
			{
				// To create the Blob key we need the MatterUniqueID and the Trackreference
				string blobKey = string.Empty;
				string sFilePath = string.Empty;
				string sType = string.Empty;

				// DIFFERENCE FROM THE OTHER CALLS TO THIS FUNCTION ABOVE.
				// 
				// Passes in the actual MatterUniqueID which we get
				// from the database proper, not the MatterUniqueID
				// that is stored in the document record in Azure.
				bool bIsOldVersion = false;
				var oParams = new OleDbParameter[]
				{
				new OleDbParameter("TrackReference", OleDbType.Integer) {Value = nSourceTrackreference},
				new OleDbParameter("Version", OleDbType.Integer) {Value = nSourceVersion}
				};

				KHData oKHD = null;
				try
				{
					oKHD = GetKHD();
				}
				catch
				{
				}

				// If the data object can't be created, the result is false. The plain file check
				// is not used as a fallback here.
				if (oKHD is null)
					return false;
				else
				{
					DataSet oDataSet = null;
					try
					{
						// The first row of the first table is used. If there is no data, sType
						// stays empty and the method falls through to FileExists(sPath).
						oDataSet = oKHD.FillDataSetWithoutTransaction("[dbo].[ky_NETSPGetAzureDATInfo]", oParams, false);
					}
					catch
					{
					}

					// --------------------------------------------
					// If the dataset is not null...
					if (oDataSet is not null)
					{
						// ... and there is some data there ..
						if (oDataSet.Tables is not null)
							if (oDataSet.Tables.Count > 0)
								if (oDataSet.Tables[0].Rows is not null)
									if (oDataSet.Tables[0].Rows.Count > 0)
									{
										// .. get the only row returned
										var oRow = oDataSet.Tables[0].Rows[0];

										string sFileExtensionBlob = string.Empty;
										string sFileExtensionPassed = string.Empty;

										// get the document extension based on the passed
										// in file path.
										try
										{
											sFileExtensionPassed = Path.GetExtension(sPath).ToLower();
										}
										catch
										{
										}
										// Get the file path to test it's extension later in this
										// method.
										sFilePath = oRow["FilePath"].ToString().Trim();
										try
										{
											sFileExtensionBlob = Path.GetExtension(sFilePath).ToLower();
										}
										catch
										{
										}

										// -- GET THE BLOB KEY -> MatterUniqueID\TrackReference.[ext]
										// ------------------------------------------------------------------
										// THIS IS THE MAIN DIFFERENCE IN GETTING THE BLOB KEY FROM THE OTHER
										// FUNCTION CALLS THAT USE THIS such as GetDocumentField, where we 
										// look up the MatterUniqueId in NAVDATMSTR to get the "MUID_" + 
										// MatterUniqueId that the document was stored with.
										if (nSourceMatterUniqueID == 0)
											blobKey = oRow["MatterUniqueID"].ToString().Trim() + @"\" + oRow["TrackReference"].ToString().Trim();
										else
										{
											blobKey = nSourceMatterUniqueID.ToString().Trim() + @"\" + oRow["TrackReference"].ToString().Trim();
										}

										sType = oRow["Type"].ToString().Trim().ToLower();
										// The version is current, so use the document without the _V.
										if (Conversions.ToBoolean(oRow["IsCurrent"]) == true)
										{
											// When the requested version is greater than
											// RetrievedVersion, the key is cleared, so the blob
											// check below returns false.
											if (Operators.ConditionalCompareObjectGreater(nSourceVersion, oRow["RetrievedVersion"], false) == true)
											{
												// The version specified isn't a valid version so return a dud key.
												blobKey = string.Empty;
											}
											else
											{
												// Get the ext from the stored file path
												blobKey = blobKey + Path.GetExtension(sFilePath);
											}
										}
										else
										{
											// use the underlying blob to get the ext in both
											// cases (current or old version)
											blobKey = blobKey + "_V" + oRow["RetrievedVersion"].ToString().Trim() + Path.GetExtension(sFilePath);
											bIsOldVersion = true;
										}

										// we'll need the extension to determine if we return a result.
										if (!string.IsNullOrEmpty(sFileExtensionPassed))
										{

											// SPECIAL - THE EXTENSION OF THE DOCUMENT we are testing must match that of the blob
											if (Operators.CompareString(sFileExtensionPassed, sFileExtensionBlob, false) != 0)
											{
												blobKey = string.Empty;
											}
										}
										oRow = null;
									}
						try
						{
							oDataSet.Dispose();
						}
						catch
						{
						}

						oDataSet = null;
					}
					try
					{
						oKHD.Dispose();
					}
					catch
					{
					}

					oKHD = null;

					// ----------------------------------------------

					if (!string.IsNullOrEmpty(sType))
					{
						// it's a document, so work out it's existence in azure blob storage
						if (Operators.CompareString(sType, "fol", false) != 0)
						{
							if (Globals.UseAzureBlobStorage == true)
							{
								// An empty key means the version or extension checks failed, so
								// false is returned without calling Azure.
								if (string.IsNullOrEmpty(blobKey))
									return false;

								var oResult = bIsOldVersion ? 
									KHAzureFunctions.AzureFunctions.DocumentExistsInAzure(blobKey, Globals.AzureBlobStorageClientVersionsFolder ) :
									KHAzureFunctions.AzureFunctions.DocumentExistsInAzure(blobKey, Globals.AzureBlobStorageClientFolder);

								// Only a Success result counts as existing; any other error code,
								// such as a connection failure, gives false.
								if (oResult.ErrorCode == KHAzureFunctions.AzureResult.AzureResultCode.Success)
									return true;
								return false;
							}
						}
						else
							// is a folder, so use default behaviour
							return DirectoryExists(sPath);
					}

				}
			}

			// Use default mode
			return FileExists(sPath);
		}

		// ---------------------------------------------------------------------------------------------
		public static bool FileExists(int nSourceTrackreference, int nSourceVersion, string sPath)
		{
			bool functionReturnValue = false;

			// To create the Blob key we need the MatterUniqueID and the Trackreference
			// Zero means don't bother looking up the MatterUniqueId
			functionReturnValue = FileExists(0, nSourceTrackreference, nSourceVersion, sPath);

			return functionReturnValue;

		}

		// ---------------------------------------------------------------------------------------------
		public static bool FileExists(string sPath)
		{
			bool returnValue = false;
			string sAddError = string.Empty;
			// An empty path and "about:blank" give false without impersonating or touching the
			// file system.
			if (string.IsNullOrEmpty(sPath))
				returnValue = false;
			else if (Operators.CompareString(sPath, "about:blank", false) == 0)
				returnValue = false;
			else
			{
				ImpersonationClass oImp = new ImpersonationClass(sPath);
				oImp.StartImpersonation();

				if (string.IsNullOrEmpty(sPath))
				{
					try
					{
						var oReturn = new Exception("No path specified");
						LogError(oReturn, string.Empty);
					}
					catch
					{
					}
					if (oImp is not null)
					{
						try
						{
							oImp.Dispose();
						}
						catch
						{
						}

						oImp = null;
					}

					returnValue = false;
				}
				else
				{
					FileInfo oInfo;
					// Each step below logs its failure, falling back to logging without context if
					// that fails. It then ends impersonation and returns false, so errors are
					// never thrown to the caller.
					try
					{
						oInfo = new FileInfo(sPath);
					}
					catch (Exception ex)
					{
						Exception oReturn = ex;
						try
						{
							LogError(oReturn, "FileExists, New FileInfo: " + sPath);
						}
						catch
						{
							try
							{
								LogError(oReturn, string.Empty);
							}
							catch
							{
							}
						}

						if (oImp is not null)
						{
							try
							{
								oImp.Dispose();
							}
							catch
							{
							}

							oImp = null;
						}

						returnValue = false;
						return returnValue;
					}

					// Refresh makes Exists reflect the file's current state rather than any state
					// read earlier.
					try
					{
						oInfo.Refresh();
					}
					catch (Exception ex)
					{
						Exception oReturn = ex;
						try
						{
							LogError(oReturn, "FileExists, oInfo.Refresh: " + sPath);
						}
						catch
						{
							try
							{
								LogError(oReturn, string.Empty);
							}
							catch
							{
							}
						}

						if (oImp is not null)
						{
							try
							{
								oImp.Dispose();
							}
							catch
							{
							}

							oImp = null;
						}

						returnValue = false;
						return returnValue;
					}

					bool bFlag = false;
					try
					{
						bFlag = oInfo.Exists;
					}
					catch (Exception ex)
					{
						Exception oReturn = ex;
						try
						{
							LogError(oReturn, "FileExists: oInfo.Exists - " + sPath);
						}
						catch
						{
							try
							{
								LogError(oReturn, string.Empty);
							}
							catch
							{
							}
						}

						if (oImp is not null)
						{
							try
							{
								oImp.Dispose();
							}
							catch
							{
							}

							oImp = null;
						}

						returnValue = false;
						return returnValue;
					}

					if (oImp is not null)
					{
						try
						{
							oImp.Dispose();
						}
						catch
						{
						}

						oImp = null;
					}

					oInfo = null;
					returnValue = bFlag;
				}
			}

			return returnValue;
		}

		/// <summary>
		/// Checks whether the file exists, reporting any error met along the way.
		/// </summary>
		/// <param name="sPath">The file path.</param>
		/// <param name="ErrorString">Receives the error description, if any.</param>
		/// ---------------------------------------------------------------------------------------------
		public static bool FileExists(string sPath, ref string ErrorString)
		{
			// This works like FileExists(string), but it also returns a description of the error.
			// ErrorString is cleared on entry and is set only when a step throws; the result is
			// then false.
			bool functionReturnValue = false;
			bool FileE = false;
			ErrorString = string.Empty;
			if (string.IsNullOrEmpty(sPath))
				FileE = false;
			else if (Operators.CompareString(sPath, "about:blank", false) == 0)
				FileE = false;
			else
			{
				ImpersonationClass oImp = new ImpersonationClass(sPath);
				oImp.StartImpersonation();

				if (string.IsNullOrEmpty(sPath))
				{
					try
					{
						var oReturn = new Exception("No path specified");
						try
						{
							LogError(oReturn, string.Empty);
						}
						catch
						{
						}
					}
					catch
					{
					}
					if (oImp is not null)
					{
						try
						{
							oImp.Dispose();
						}
						catch
						{
						}

						oImp = null;
					}

					FileE = false;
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
						Exception oReturn = ex;
						try
						{
							LogError(oReturn, "FileExists With Attempts, New FileInfo: " + sPath);
						}
						catch
						{
							try
							{
								LogError(oReturn, string.Empty);
							}
							catch
							{
							}
						}
						ErrorString = "Error trying to get File Info: " + oReturn.Message;
						if (oImp is not null)
						{
							try
							{
								oImp.Dispose();
							}
							catch
							{
							}

							oImp = null;
						}

						FileE = false;
						return functionReturnValue;
					}

					try
					{
						oInfo.Refresh();
					}
					catch (Exception ex)
					{
						Exception oReturn = ex;
						try
						{
							LogError(oReturn, "FileExists with retry: " + sPath);
						}
						catch
						{
							try
							{
								LogError(oReturn, string.Empty);
							}
							catch
							{
							}
						}
						ErrorString = "Error refreshing File Info: " + oReturn.Message;
						if (oImp is not null)
						{
							try
							{
								oImp.Dispose();
							}
							catch
							{
							}

							oImp = null;
						}

						FileE = false;
						return functionReturnValue;
					}

					bool bFlag = false;
					try
					{
						bFlag = oInfo.Exists;
					}
					catch (Exception ex)
					{
						Exception oReturn = ex;
						try
						{
							LogError(oReturn, "FileExists with Retry - " + sPath);
						}
						catch
						{
							try
							{
								LogError(oReturn, string.Empty);
							}
							catch
							{
							}
						}
						ErrorString = "Error trying to establish file existence: " + oReturn.Message;

						if (oImp is not null)
						{
							try
							{
								oImp.Dispose();
							}
							catch
							{
							}

							oImp = null;
						}

						FileE = false;
						return functionReturnValue;
					}

					if (oImp is not null)
					{
						try
						{
							oImp.Dispose();
						}
						catch
						{
						}

						oImp = null;
					}

					oInfo = null;
					FileE = bFlag;
				}
			}

			functionReturnValue = FileE;
			return functionReturnValue;
		}
	}
}
