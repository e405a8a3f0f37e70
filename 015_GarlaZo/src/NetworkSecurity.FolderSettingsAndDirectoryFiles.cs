/*
 * Supplies folder settings and impersonated directory operations for the static partial class. Two
 * folder paths come from stored procedures and are cached in static fields after the first
 * successful read. The precedents security switch and credentials are read from and written to
 * configuration settings, with the user name and password stored encrypted and cached decrypted.
 * Most directory helpers build an ImpersonationClass for the target path, start it, make the
 * System.IO call and dispose it. Those that report failures hold the exception and rethrow it only
 * after the impersonation has been disposed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using GalvoNix;
using KHCommonControls;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
namespace GarlaZo
{
	public partial class NetworkSecurity
	{
		/// <summary>
		/// Loads the folder once from ky_NETSPGetSCWPFolder, taking the SCWPFOLDER column of the
		/// first row, and caches it in msSCWPFolder. A failed connection, a failing query or an
		/// empty result leaves the cache null, so this read returns null and the next read queries
		/// again. While the cache is non-null this getter does not query again. The data set, the
		/// connection close and the dispose are each guarded on their own, so a failure in one does
		/// not skip the others.
		/// </summary>
		public static string SCWPFolder
		{
			get
			{
				if (msSCWPFolder == null)
				{
					KHData kHData = null;
					try
					{
						kHData = GetKHD();
					}
					catch (Exception ex)
					{
						// SetProjectError followed at once by ClearProjectError records the
						// exception in the Visual Basic Err state and clears it, so the failure is
						// swallowed and kHData stays null.
						ProjectData.SetProjectError(ex);
						ProjectData.ClearProjectError();
					}
					if (kHData != null)
					{
						DataSet dataSet = null;
						try
						{
							dataSet = kHData.FillDataSetWithoutTransaction("[dbo].[ky_NETSPGetSCWPFolder]", false);
							// Table and row counts are checked before indexing, so an empty result
							// leaves the cache null instead of throwing.
							if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
							{
								msSCWPFolder = Conversions.ToString(dataSet.Tables[0].Rows[0]["SCWPFOLDER"]);
							}
						}
						catch (Exception ex2)
						{
							ProjectData.SetProjectError(ex2);
							ProjectData.ClearProjectError();
						}
						if (dataSet != null)
						{
							try
							{
								dataSet.Dispose();
							}
							catch (Exception ex3)
							{
								ProjectData.SetProjectError(ex3);
								ProjectData.ClearProjectError();
							}
							dataSet = null;
						}
					}
					// The connection is closed and disposed even when the query above failed.
					if (kHData != null)
					{
						try
						{
							kHData.CloseConnection();
						}
						catch (Exception ex4)
						{
							ProjectData.SetProjectError(ex4);
							ProjectData.ClearProjectError();
						}
						try
						{
							kHData.Dispose();
						}
						catch (Exception ex5)
						{
							ProjectData.SetProjectError(ex5);
							ProjectData.ClearProjectError();
						}
					}
				}
				return msSCWPFolder;
			}
		}

		/// <summary>
		/// This and the Azure blob settings below pass straight through to Globals, with nothing
		/// cached here.
		/// </summary>
		public static bool UseAzureBlobStorage
		{
			get
			{
				return Globals.UseAzureBlobStorage;
			}
		}

		public static string AzureBlobStorageBriefMirrors
		{
			get
			{
				return Globals.AzureBlobStorageBriefMirrors;
			}
		}

		public static string AzureBlobStorageClientFolder
		{
			get
			{
				return Globals.AzureBlobStorageClientFolder;
			}
		}

		public static string AzureBlobStorageClientVersionsFolder
		{
			get
			{
				return Globals.AzureBlobStorageClientVersionsFolder;
			}
		}

		public static string AzureBlobStorageTemplatesFolder
		{
			get
			{
				return Globals.AzureBlobStorageTemplatesFolder;
			}
		}

		/// <summary>
		/// mnUsePrecedentsFolderSecurity is a three-state cache: 0 means not yet read, 1 means true
		/// and 2 means false. After the first read, the configuration is only touched again by the
		/// setter.
		/// </summary>
		public static bool UsePrecedentsFolderSecurity
		{
			get
			{
				if (mnUsePrecedentsFolderSecurity == 0)
				{
					string configurationSetting = SharedProc.GetConfigurationSetting("UsePrecedentsFolderSecurity");
					// The comparison is binary and case-sensitive, so only the exact text "True"
					// caches 1, while "true", "False", empty or a missing setting all cache 2.
					mnUsePrecedentsFolderSecurity = ((!Operators.CompareString(configurationSetting, "True", TextCompare: false).Equals(0)) ? 2 : 1);
				}
				if (mnUsePrecedentsFolderSecurity == 1)
				{
					return true;
				}
				return false;
			}
			// The setting is written before the cache is updated, so a write that throws leaves
			// the cached value unchanged.
			set
			{
				if (value)
				{
					SharedProc.SetConfigurationSetting("UsePrecedentsFolderSecurity", "True");
					mnUsePrecedentsFolderSecurity = 1;
				}
				else
				{
					SharedProc.SetConfigurationSetting("UsePrecedentsFolderSecurity", "False");
					mnUsePrecedentsFolderSecurity = 2;
				}
			}
		}

		/// <summary>
		/// Returns the encrypted user name only when sValue equals the encryption of a fixed prefix
		/// joined to today's local date as yyyyMMdd. Any other input returns an encrypted refusal
		/// string instead. Because the date is part of the expected value, a token stops matching
		/// when the day changes. The match also requires Encryption.Encrypt to give the same output
		/// for the same input.
		/// </summary>
		public static string GetPrecedentsSecurityUserName(string sValue)
		{
			if (!Operators.CompareString(sValue, Encryption.Encrypt("KHFramework42GetPrecedentsSecurityUserName" + DateTime.Today.ToString("yyyyMMdd")), TextCompare: false).Equals(0))
			{
				return Encryption.Encrypt("NoPrecedentsSecurityUserNameForYou");
			}
			return Encryption.Encrypt(PrecedentsSecurityUserName);
		}

		/// <summary>
		/// A mismatched sValue1 is ignored with no error. sValue2 arrives encrypted and is
		/// decrypted before the property setter encrypts it again for configuration. A null or
		/// empty sValue2 becomes string.Empty, which takes the setter's non-null branch, so an
		/// encrypted empty string is saved.
		/// </summary>
		public static void SetPrecedentsSecurityUserName(string sValue1, string sValue2)
		{
			if (Operators.CompareString(sValue1, Encryption.Encrypt("KHFramework42SetPrecedentsSecurityUserName" + DateTime.Today.ToString("yyyyMMdd")), TextCompare: false).Equals(0))
			{
				if (string.IsNullOrEmpty(sValue2))
				{
					PrecedentsSecurityUserName = string.Empty;
				}
				else
				{
					PrecedentsSecurityUserName = Encryption.Decrypt(sValue2);
				}
			}
		}

		/// <summary>
		/// Keeps msPrecedentsSecurityUserName, msPrecedentsSecurityDomain and
		/// msPrecedentsSecurityUser in step: getter and setter refresh all three together.
		/// PrecedentsSecurityUser and PrecedentsSecurityDomain depend on this.
		/// </summary>
		internal static string PrecedentsSecurityUserName
		{
			get
			{
				if (msPrecedentsSecurityUserName == null)
				{
					string configurationSetting = SharedProc.GetConfigurationSetting("PrecedentsSecurityUserName");
					// Domain and user are set empty before the branch, so they end non-null even
					// when no name is configured and SplitSecurityUserName is not called.
					msPrecedentsSecurityDomain = string.Empty;
					msPrecedentsSecurityUser = string.Empty;
					if (string.IsNullOrEmpty(configurationSetting))
					{
						msPrecedentsSecurityUserName = string.Empty;
					}
					else
					{
						msPrecedentsSecurityUserName = Encryption.Decrypt(configurationSetting);
						SplitSecurityUserName(msPrecedentsSecurityUserName, out msPrecedentsSecurityDomain, out msPrecedentsSecurityUser);
					}
				}
				return msPrecedentsSecurityUserName;
			}
			set
			{
				// Only null takes this branch, clearing the setting and all three caches. An empty
				// string is encrypted, stored and split like any other value.
				if (value == null)
				{
					SharedProc.SetConfigurationSetting("PrecedentsSecurityUserName", string.Empty);
					msPrecedentsSecurityUserName = string.Empty;
					msPrecedentsSecurityDomain = string.Empty;
					msPrecedentsSecurityUser = string.Empty;
				}
				else
				{
					SharedProc.SetConfigurationSetting("PrecedentsSecurityUserName", Encryption.Encrypt(value));
					msPrecedentsSecurityUserName = value;
					SplitSecurityUserName(value, out msPrecedentsSecurityDomain, out msPrecedentsSecurityUser);
				}
			}
		}

		/// <summary>
		/// Uses the same daily-token check as GetPrecedentsSecurityUserName but with its own
		/// prefix, so a user-name token does not match here.
		/// </summary>
		public static string GetPrecedentsSecurityPassword(string sValue)
		{
			if (!Operators.CompareString(sValue, Encryption.Encrypt("KHFramework42GetPrecedentsSecurityPassword" + DateTime.Today.ToString("yyyyMMdd")), TextCompare: false).Equals(0))
			{
				return Encryption.Encrypt("NoPrecedentsSecurityPasswordForYou");
			}
			return Encryption.Encrypt(PrecedentsSecurityPassword);
		}

		/// <summary>
		/// Follows SetPrecedentsSecurityUserName: a matching daily token is required, and a null or
		/// empty sValue2 stores an encrypted empty string rather than clearing the setting.
		/// </summary>
		public static void SetPrecedentsSecurityPassword(string sValue1, string sValue2)
		{
			if (Operators.CompareString(sValue1, Encryption.Encrypt("KHFramework42SetPrecedentsSecurityPassword" + DateTime.Today.ToString("yyyyMMdd")), TextCompare: false).Equals(0))
			{
				if (string.IsNullOrEmpty(sValue2))
				{
					PrecedentsSecurityPassword = string.Empty;
				}
				else
				{
					PrecedentsSecurityPassword = Encryption.Decrypt(sValue2);
				}
			}
		}

		/// <summary>
		/// Decrypts the configuration value on first read and caches the result. Later reads use
		/// the cache until the setter replaces it.
		/// </summary>
		internal static string PrecedentsSecurityPassword
		{
			get
			{
				if (msPrecedentsSecurityPassword == null)
				{
					string configurationSetting = SharedProc.GetConfigurationSetting("PrecedentsSecurityPassword");
					if (string.IsNullOrEmpty(configurationSetting))
					{
						msPrecedentsSecurityPassword = string.Empty;
					}
					else
					{
						msPrecedentsSecurityPassword = Encryption.Decrypt(configurationSetting);
					}
				}
				return msPrecedentsSecurityPassword;
			}
			set
			{
				if (value == null)
				{
					SharedProc.SetConfigurationSetting("PrecedentsSecurityPassword", string.Empty);
					msPrecedentsSecurityPassword = string.Empty;
				}
				else
				{
					SharedProc.SetConfigurationSetting("PrecedentsSecurityPassword", Encryption.Encrypt(value));
					msPrecedentsSecurityPassword = value;
				}
			}
		}

		internal static string PrecedentsSecurityUser
		{
			get
			{
				if (msPrecedentsSecurityUser == null)
				{
					// The read is done for its side effect: when the name has not been loaded yet,
					// the PrecedentsSecurityUserName getter fills msPrecedentsSecurityUser.
					string precedentsSecurityUserName = PrecedentsSecurityUserName;
				}
				return msPrecedentsSecurityUser;
			}
		}

		internal static string PrecedentsSecurityDomain
		{
			get
			{
				if (msPrecedentsSecurityDomain == null)
				{
					// As in PrecedentsSecurityUser, loading the user name also fills
					// msPrecedentsSecurityDomain.
					string precedentsSecurityUserName = PrecedentsSecurityUserName;
				}
				return msPrecedentsSecurityDomain;
			}
		}

		/// <summary>
		/// Uses the same load-once pattern as SCWPFolder with ky_NETSPGetPrecedentsFolder and
		/// column SCPRECEDENTFOLDER. A failed or empty lookup returns null and is retried on the
		/// next read.
		/// </summary>
		public static string PrecedentsFolder
		{
			get
			{
				if (msPrecedentsFolder == null)
				{
					KHData kHData = null;
					try
					{
						kHData = GetKHD();
					}
					catch (Exception ex)
					{
						ProjectData.SetProjectError(ex);
						ProjectData.ClearProjectError();
					}
					if (kHData != null)
					{
						DataSet dataSet = null;
						try
						{
							dataSet = kHData.FillDataSetWithoutTransaction("[dbo].[ky_NETSPGetPrecedentsFolder]", false);
							if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
							{
								msPrecedentsFolder = Conversions.ToString(dataSet.Tables[0].Rows[0]["SCPRECEDENTFOLDER"]);
							}
						}
						catch (Exception ex2)
						{
							ProjectData.SetProjectError(ex2);
							ProjectData.ClearProjectError();
						}
						if (dataSet != null)
						{
							try
							{
								dataSet.Dispose();
							}
							catch (Exception ex3)
							{
								ProjectData.SetProjectError(ex3);
								ProjectData.ClearProjectError();
							}
							dataSet = null;
						}
					}
					if (kHData != null)
					{
						try
						{
							kHData.CloseConnection();
						}
						catch (Exception ex4)
						{
							ProjectData.SetProjectError(ex4);
							ProjectData.ClearProjectError();
						}
						try
						{
							kHData.Dispose();
						}
						catch (Exception ex5)
						{
							ProjectData.SetProjectError(ex5);
							ProjectData.ClearProjectError();
						}
					}
				}
				return msPrecedentsFolder;
			}
		}

		/// <summary>
		/// The client document switch is checked first, so UsePrecedentsFolderSecurity is only
		/// read, and possibly loaded from configuration, when that switch is false.
		/// </summary>
		internal static bool UseAnyFolderSecurity()
		{
			if (UseClientDocumentFolderSecurity)
			{
				return true;
			}
			if (UsePrecedentsFolderSecurity)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Tells whether sPath equals sCheck or lies inside it, ignoring case. Null or empty input
		/// gives false, as does any exception.
		/// </summary>
		internal static bool CheckPath(string sCheck, string sPath)
		{
			try
			{
				if (string.IsNullOrEmpty(sCheck))
				{
					return false;
				}
				if (string.IsNullOrEmpty(sPath))
				{
					return false;
				}
				// A backslash is appended when the last character is not one. This also covers
				// strings with no backslash, since -1 is below Length - 1. It makes the prefix
				// test match whole folder names. For sCheck "C:\Docs" and sPath "C:\Docs2\a", the
				// compared strings are "c:\docs\" and "c:\docs2\a\", so IndexOf gives -1 and the
				// result is false. For sPath "C:\Docs\a" it gives 0 and the result is true.
				if (sCheck.LastIndexOf("\\") < sCheck.Length - 1)
				{
					sCheck += "\\";
				}
				if (sPath.LastIndexOf("\\") < sPath.Length - 1)
				{
					sPath += "\\";
				}
				// A match at index 0 means sCheck is a prefix of sPath, and equal paths also give
				// 0.
				if (sPath.ToLower().IndexOf(sCheck.ToLower()) == 0)
				{
					return true;
				}
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				ProjectData.ClearProjectError();
			}
			return false;
		}

		private static string _LocalPath;

		public static string LocalPath
		{
			get
			{
				return _LocalPath;
			}
			set
			{
				_LocalPath = value;
			}
		}

		/// <summary>
		/// Unlike the rethrowing helpers, any exception here is swallowed and the result stays
		/// false, so false can mean missing or unreachable.
		/// </summary>
		public static bool DirectoryExists(string sDirectory)
		{
			ImpersonationClass impersonationClass = new ImpersonationClass(sDirectory);
			impersonationClass.StartImpersonation();
			bool result = false;
			try
			{
				result = Directory.Exists(sDirectory);
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				ProjectData.ClearProjectError();
			}
			// Disposing the impersonation before returning lets the caller continue under its own
			// identity.
			if (impersonationClass != null)
			{
				try
				{
					impersonationClass.Dispose();
				}
				catch (Exception ex2)
				{
					ProjectData.SetProjectError(ex2);
					ProjectData.ClearProjectError();
				}
				impersonationClass = null;
			}
			return result;
		}

		/// <summary>
		/// Creates the directory with Directory.CreateDirectory, which also creates missing
		/// parents, and returns its DirectoryInfo. A failure is held in ex and thrown only after
		/// the impersonation has been disposed.
		/// </summary>
		public static DirectoryInfo DirectoryCreate(string sDirectory)
		{
			Exception ex = null;
			ImpersonationClass impersonationClass = new ImpersonationClass(sDirectory);
			impersonationClass.StartImpersonation();
			DirectoryInfo result = null;
			try
			{
				result = Directory.CreateDirectory(sDirectory);
			}
			catch (Exception ex3)
			{
				ProjectData.SetProjectError(ex3);
				Exception ex2;
				ex = (ex2 = ex3);
				ProjectData.ClearProjectError();
			}
			if (impersonationClass != null)
			{
				try
				{
					impersonationClass.Dispose();
				}
				catch (Exception ex4)
				{
					ProjectData.SetProjectError(ex4);
					ProjectData.ClearProjectError();
				}
				impersonationClass = null;
			}
			if (ex != null)
			{
				throw ex;
			}
			return result;
		}

		/// <summary>
		/// This is a non-recursive delete: Directory.Delete throws if the folder still holds files
		/// or subfolders. That exception is rethrown after the impersonation ends.
		/// </summary>
		public static void DirectoryDelete(string sDirectory)
		{
			Exception ex = null;
			ImpersonationClass impersonationClass = new ImpersonationClass(sDirectory);
			impersonationClass.StartImpersonation();
			try
			{
				Directory.Delete(sDirectory);
			}
			catch (Exception ex3)
			{
				ProjectData.SetProjectError(ex3);
				Exception ex2;
				ex = (ex2 = ex3);
				ProjectData.ClearProjectError();
			}
			if (impersonationClass != null)
			{
				try
				{
					impersonationClass.Dispose();
				}
				catch (Exception ex4)
				{
					ProjectData.SetProjectError(ex4);
					ProjectData.ClearProjectError();
				}
				impersonationClass = null;
			}
			if (ex != null)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Passes recursive through, so true removes the whole tree in one Directory.Delete call,
		/// with failures rethrown as in the one-argument overload.
		/// </summary>
		[DebuggerHidden]
		public static void DirectoryDelete(string sDirectory, bool recursive)
		{
			Exception ex = null;
			ImpersonationClass impersonationClass = new ImpersonationClass(sDirectory);
			impersonationClass.StartImpersonation();
			try
			{
				Directory.Delete(sDirectory, recursive);
			}
			catch (Exception ex3)
			{
				ProjectData.SetProjectError(ex3);
				Exception ex2;
				ex = (ex2 = ex3);
				ProjectData.ClearProjectError();
			}
			if (impersonationClass != null)
			{
				try
				{
					impersonationClass.Dispose();
				}
				catch (Exception ex4)
				{
					ProjectData.SetProjectError(ex4);
					ProjectData.ClearProjectError();
				}
				impersonationClass = null;
			}
			if (ex != null)
			{
				throw ex;
			}
		}

		/// <summary>
		/// With bHard false this delegates to the two-argument overload, which rethrows failures.
		/// With bHard true it deletes bottom-up by hand and swallows every deletion failure, so the
		/// folder may still exist after a normal return.
		/// </summary>
		[DebuggerHidden]
		public static void DirectoryDelete(string sDirectory, bool bHard, bool recursive)
		{
			if (!bHard)
			{
				DirectoryDelete(sDirectory, recursive);
				return;
			}
			ImpersonationClass impersonationClass = new ImpersonationClass(sDirectory);
			impersonationClass.StartImpersonation();
			string[] array;
			if (recursive)
			{
				array = null;
				try
				{
					array = Directory.GetDirectories(sDirectory);
					if (array != null)
					{
						try
						{
							foreach (string sDirectory2 in array)
							{
								try
								{
									// Each subfolder goes through this same method, which starts
									// its own impersonation for that path and empties it before
									// the parent's files are handled.
									DirectoryDelete(sDirectory2, bHard, recursive);
								}
								catch (Exception ex)
								{
									ProjectData.SetProjectError(ex);
									ProjectData.ClearProjectError();
								}
							}
						}
						catch (Exception ex3)
						{
							ProjectData.SetProjectError(ex3);
							ProjectData.ClearProjectError();
						}
					}
				}
				catch (Exception ex4)
				{
					ProjectData.SetProjectError(ex4);
					ProjectData.ClearProjectError();
				}
			}
			array = null;
			try
			{
				array = Directory.GetFiles(sDirectory);
				if (array != null)
				{
					foreach (string path in array)
					{
						try
						{
							// Setting Normal clears flags such as read-only that would make
							// File.Delete fail. A file that still cannot be deleted is skipped.
							File.SetAttributes(path, FileAttributes.Normal);
							File.Delete(path);
						}
						catch (Exception ex5)
						{
							ProjectData.SetProjectError(ex5);
							ProjectData.ClearProjectError();
						}
					}
				}
			}
			catch (Exception ex6)
			{
				ProjectData.SetProjectError(ex6);
				ProjectData.ClearProjectError();
			}
			try
			{
				// The folder itself is deleted non-recursively, so this succeeds only if the steps
				// above emptied it. Otherwise the error is swallowed.
				Directory.Delete(sDirectory, recursive: false);
			}
			catch (Exception ex7)
			{
				ProjectData.SetProjectError(ex7);
				ProjectData.ClearProjectError();
			}
			if (impersonationClass != null)
			{
				try
				{
					impersonationClass.Dispose();
				}
				catch (Exception ex8)
				{
					ProjectData.SetProjectError(ex8);
					ProjectData.ClearProjectError();
				}
				impersonationClass = null;
			}
		}

		/// <summary>
		/// Deletes only paths for which the path-based ImpersonationClass reports MustImpersonate
		/// as false. When it is true, the instance is disposed and the method returns without
		/// deleting or raising anything.
		/// </summary>
		private static void DirectoryDeleteForCDUser(string sDirectory, bool recursive)
		{
			Exception ex = null;
			ImpersonationClass impersonationClass = null;
			impersonationClass = new ImpersonationClass(sDirectory);
			if (impersonationClass.MustImpersonate)
			{
				try
				{
					impersonationClass.Dispose();
				}
				catch (Exception ex3)
				{
					ProjectData.SetProjectError(ex3);
					ProjectData.ClearProjectError();
				}
				return;
			}
			try
			{
				impersonationClass.Dispose();
			}
			catch (Exception ex4)
			{
				ProjectData.SetProjectError(ex4);
				ProjectData.ClearProjectError();
			}
			// A fresh instance with an empty path is started with the ClientDocumentsSecurity
			// user, domain and password. The delete therefore runs under that account rather than
			// one chosen from the path.
			impersonationClass = new ImpersonationClass(string.Empty);
			impersonationClass.StartImpersonation(ClientDocumentsSecurityUser, ClientDocumentsSecurityDomain, ClientDocumentsSecurityPassword);
			try
			{
				Directory.Delete(sDirectory, recursive);
			}
			catch (Exception ex6)
			{
				ProjectData.SetProjectError(ex6);
				Exception ex5;
				ex = (ex5 = ex6);
				ProjectData.ClearProjectError();
			}
			if (impersonationClass != null)
			{
				try
				{
					impersonationClass.Dispose();
				}
				catch (Exception ex7)
				{
					ProjectData.SetProjectError(ex7);
					ProjectData.ClearProjectError();
				}
				impersonationClass = null;
			}
			// The delete failure is rethrown only after the client documents impersonation has
			// been disposed.
			if (ex != null)
			{
				throw ex;
			}
		}

		public static string[] DirectoryGetFiles(string sPath)
		{
			Exception ex = null;
			ImpersonationClass impersonationClass = new ImpersonationClass(sPath);
			// Impersonation starts before the empty-path check, so the empty-path branch must
			// dispose it too before throwing.
			impersonationClass.StartImpersonation();
			if (string.IsNullOrEmpty(sPath))
			{
				try
				{
					// The exception is logged through LogError and kept in ex, then thrown after
					// disposal. A failure inside LogError is swallowed and does not stop the
					// throw.
					Exception ex3 = new Exception("No path specified");
					try
					{
						LogError(ex3, string.Empty);
					}
					catch (Exception ex4)
					{
						ProjectData.SetProjectError(ex4);
						ProjectData.ClearProjectError();
					}
					ex = ex3;
				}
				catch (Exception ex5)
				{
					ProjectData.SetProjectError(ex5);
					ProjectData.ClearProjectError();
				}
				if (impersonationClass != null)
				{
					try
					{
						impersonationClass.Dispose();
					}
					catch (Exception ex6)
					{
						ProjectData.SetProjectError(ex6);
						ProjectData.ClearProjectError();
					}
					impersonationClass = null;
				}
				if (ex != null)
				{
					throw ex;
				}
				return null;
			}
			string[] array = new string[0];
			try
			{
				// Only top-level files are listed. A failure such as a missing folder is rethrown
				// below rather than returning the empty array.
				array = Directory.GetFiles(sPath);
			}
			catch (Exception ex7)
			{
				ProjectData.SetProjectError(ex7);
				Exception ex2;
				ex = (ex2 = ex7);
				ProjectData.ClearProjectError();
			}
			if (impersonationClass != null)
			{
				try
				{
					impersonationClass.Dispose();
				}
				catch (Exception ex8)
				{
					ProjectData.SetProjectError(ex8);
					ProjectData.ClearProjectError();
				}
				impersonationClass = null;
			}
			if (ex != null)
			{
				throw ex;
			}
			return array;
		}

		public static string[] DirectoryGetFiles(string sPath, string searchPattern)
		{
			Exception ex = null;
			ImpersonationClass impersonationClass = new ImpersonationClass(sPath);
			impersonationClass.StartImpersonation();
			if (string.IsNullOrEmpty(sPath))
			{
				try
				{
					Exception ex3 = new Exception("No path specified");
					try
					{
						LogError(ex3, string.Empty);
					}
					catch (Exception ex4)
					{
						ProjectData.SetProjectError(ex4);
						ProjectData.ClearProjectError();
					}
					ex = ex3;
				}
				catch (Exception ex5)
				{
					ProjectData.SetProjectError(ex5);
					ProjectData.ClearProjectError();
				}
				if (impersonationClass != null)
				{
					try
					{
						impersonationClass.Dispose();
					}
					catch (Exception ex6)
					{
						ProjectData.SetProjectError(ex6);
						ProjectData.ClearProjectError();
					}
					impersonationClass = null;
				}
				if (ex != null)
				{
					throw ex;
				}
				return null;
			}
			string[] array = new string[0];
			try
			{
				// searchPattern follows Directory.GetFiles rules. For example, a three-letter
				// extension pattern such as "*.doc" also matches names ending in ".docx".
				array = Directory.GetFiles(sPath, searchPattern);
			}
			catch (Exception ex7)
			{
				ProjectData.SetProjectError(ex7);
				Exception ex2;
				ex = (ex2 = ex7);
				ProjectData.ClearProjectError();
			}
			if (impersonationClass != null)
			{
				try
				{
					impersonationClass.Dispose();
				}
				catch (Exception ex8)
				{
					ProjectData.SetProjectError(ex8);
					ProjectData.ClearProjectError();
				}
				impersonationClass = null;
			}
			if (ex != null)
			{
				throw ex;
			}
			return array;
		}

		public static string[] DirectoryGetFiles(string sPath, string searchPattern, SearchOption searchOption)
		{
			Exception ex = null;
			ImpersonationClass impersonationClass = new ImpersonationClass(sPath);
			impersonationClass.StartImpersonation();
			if (string.IsNullOrEmpty(sPath))
			{
				try
				{
					Exception ex3 = new Exception("No path specified");
					try
					{
						LogError(ex3, string.Empty);
					}
					catch (Exception ex4)
					{
						ProjectData.SetProjectError(ex4);
						ProjectData.ClearProjectError();
					}
					ex = ex3;
				}
				catch (Exception ex5)
				{
					ProjectData.SetProjectError(ex5);
					ProjectData.ClearProjectError();
				}
				if (impersonationClass != null)
				{
					try
					{
						impersonationClass.Dispose();
					}
					catch (Exception ex6)
					{
						ProjectData.SetProjectError(ex6);
						ProjectData.ClearProjectError();
					}
					impersonationClass = null;
				}
				if (ex != null)
				{
					throw ex;
				}
				return null;
			}
			string[] array = new string[0];
			try
			{
				// With SearchOption.AllDirectories the whole subtree is walked in one call. If any
				// folder in it cannot be read, the call fails with no partial result and the
				// exception is rethrown.
				array = Directory.GetFiles(sPath, searchPattern, searchOption);
			}
			catch (Exception ex7)
			{
				ProjectData.SetProjectError(ex7);
				Exception ex2;
				ex = (ex2 = ex7);
				ProjectData.ClearProjectError();
			}
			if (impersonationClass != null)
			{
				try
				{
					impersonationClass.Dispose();
				}
				catch (Exception ex8)
				{
					ProjectData.SetProjectError(ex8);
					ProjectData.ClearProjectError();
				}
				impersonationClass = null;
			}
			if (ex != null)
			{
				throw ex;
			}
			return array;
		}

		/// <summary>
		/// This follows the same empty-path and error rules as DirectoryGetFiles, but returns the
		/// files from Directory.EnumerateFiles, read in full while impersonating.
		/// </summary>
		public static IEnumerable<string> DirectoryEnumerateFiles(string sPath)
		{
			Exception ex = null;
			ImpersonationClass impersonationClass = new ImpersonationClass(sPath);
			impersonationClass.StartImpersonation();
			if (string.IsNullOrEmpty(sPath))
			{
				try
				{
					Exception ex3 = new Exception("No path specified");
					try
					{
						LogError(ex3, string.Empty);
					}
					catch (Exception ex4)
					{
						ProjectData.SetProjectError(ex4);
						ProjectData.ClearProjectError();
					}
					ex = ex3;
				}
				catch (Exception ex5)
				{
					ProjectData.SetProjectError(ex5);
					ProjectData.ClearProjectError();
				}
				if (impersonationClass != null)
				{
					try
					{
						impersonationClass.Dispose();
					}
					catch (Exception ex6)
					{
						ProjectData.SetProjectError(ex6);
						ProjectData.ClearProjectError();
					}
					impersonationClass = null;
				}
				if (ex != null)
				{
					throw ex;
				}
				return null;
			}
			IEnumerable<string> result = null;
			try
			{
				// Directory.EnumerateFiles is lazy, and copying it into a List makes the folder
				// read happen now. A bare enumerable would only be read when the caller iterates,
				// after the impersonation below has been disposed.
				result = new List<string>(Directory.EnumerateFiles(sPath));
			}
			catch (Exception ex7)
			{
				ProjectData.SetProjectError(ex7);
				Exception ex2;
				ex = (ex2 = ex7);
				ProjectData.ClearProjectError();
			}
			if (impersonationClass != null)
			{
				try
				{
					impersonationClass.Dispose();
				}
				catch (Exception ex8)
				{
					ProjectData.SetProjectError(ex8);
					ProjectData.ClearProjectError();
				}
				impersonationClass = null;
			}
			if (ex != null)
			{
				throw ex;
			}
			return result;
		}

		public static IEnumerable<string> DirectoryEnumerateFiles(string sPath, string searchPattern)
		{
			Exception ex = null;
			ImpersonationClass impersonationClass = new ImpersonationClass(sPath);
			impersonationClass.StartImpersonation();
			if (string.IsNullOrEmpty(sPath))
			{
				try
				{
					Exception ex3 = new Exception("No path specified");
					try
					{
						LogError(ex3, string.Empty);
					}
					catch (Exception ex4)
					{
						ProjectData.SetProjectError(ex4);
						ProjectData.ClearProjectError();
					}
					ex = ex3;
				}
				catch (Exception ex5)
				{
					ProjectData.SetProjectError(ex5);
					ProjectData.ClearProjectError();
				}
				if (impersonationClass != null)
				{
					try
					{
						impersonationClass.Dispose();
					}
					catch (Exception ex6)
					{
						ProjectData.SetProjectError(ex6);
						ProjectData.ClearProjectError();
					}
					impersonationClass = null;
				}
				if (ex != null)
				{
					throw ex;
				}
				return null;
			}
			IEnumerable<string> result = null;
			try
			{
				// As in the one-argument overload, the matches are copied into a List before the
				// impersonation ends.
				result = new List<string>(Directory.EnumerateFiles(sPath, searchPattern));
			}
			catch (Exception ex7)
			{
				ProjectData.SetProjectError(ex7);
				Exception ex2;
				ex = (ex2 = ex7);
				ProjectData.ClearProjectError();
			}
			if (impersonationClass != null)
			{
				try
				{
					impersonationClass.Dispose();
				}
				catch (Exception ex8)
				{
					ProjectData.SetProjectError(ex8);
					ProjectData.ClearProjectError();
				}
				impersonationClass = null;
			}
			if (ex != null)
			{
				throw ex;
			}
			return result;
		}

		public static IEnumerable<string> DirectoryEnumerateFiles(string sPath, string searchPattern, SearchOption searchOption)
		{
			Exception ex = null;
			ImpersonationClass impersonationClass = new ImpersonationClass(sPath);
			impersonationClass.StartImpersonation();
			if (string.IsNullOrEmpty(sPath))
			{
				try
				{
					Exception ex3 = new Exception("No path specified");
					try
					{
						LogError(ex3, string.Empty);
					}
					catch (Exception ex4)
					{
						ProjectData.SetProjectError(ex4);
						ProjectData.ClearProjectError();
					}
					ex = ex3;
				}
				catch (Exception ex5)
				{
					ProjectData.SetProjectError(ex5);
					ProjectData.ClearProjectError();
				}
				if (impersonationClass != null)
				{
					try
					{
						impersonationClass.Dispose();
					}
					catch (Exception ex6)
					{
						ProjectData.SetProjectError(ex6);
						ProjectData.ClearProjectError();
					}
					impersonationClass = null;
				}
				if (ex != null)
				{
					throw ex;
				}
				return null;
			}
			IEnumerable<string> result = null;
			try
			{
				// With AllDirectories, the entire subtree is read and held in memory before
				// returning, because the copy has to finish while impersonating.
				result = new List<string>(Directory.EnumerateFiles(sPath, searchPattern, searchOption));
			}
			catch (Exception ex7)
			{
				ProjectData.SetProjectError(ex7);
				Exception ex2;
				ex = (ex2 = ex7);
				ProjectData.ClearProjectError();
			}
			if (impersonationClass != null)
			{
				try
				{
					impersonationClass.Dispose();
				}
				catch (Exception ex8)
				{
					ProjectData.SetProjectError(ex8);
					ProjectData.ClearProjectError();
				}
				impersonationClass = null;
			}
			if (ex != null)
			{
				throw ex;
			}
			return result;
		}
	}
}
