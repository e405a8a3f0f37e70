using System;
using System.Data;
using System.Data.OleDb;
using System.Threading;
using Microsoft.VisualBasic.CompilerServices;
using GalvoNix;
using KHCommonControls;
using PeldeLin;
using VelvatixEvlavelIntegration;
using VelvatixEvlavelIntegration.Domain;
using DaldaNo;

// 017_DaldaNo uses the two classes of its own that are compiled in here (see 015_GarlaZo.csproj).
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("DaldaNo")]

namespace GarlaZo
{
	/// <summary>
	/// Apart from the empty constructor every member is static, so all instances share one set of
	/// settings. Set the connection properties before calling the document methods, because those
	/// methods read them at call time.
	/// </summary>
	public class NSIManageHandler
	{
		/// <summary>
		/// Gates CheckImanageMatter and IsRestAPI. While it is false, the first IsRestAPI read
		/// caches "not REST", and that answer stays until ResetAPI is called, even if this flag
		/// later becomes true.
		/// </summary>
		public static bool bImanageActive { get; set; } = false;

		public static string IManageServer { get; set; } = string.Empty;

		/// <summary>
		/// Read only by StoreFile, which passes it as the import's DatabaseName.
		/// </summary>
		public static string IManageDatabase { get; set; } = string.Empty;

		public static string IManageMapTo { get; set; } = string.Empty;

		/// <summary>
		/// When this is null or empty, all three document methods call the one-argument Connect
		/// overload. Otherwise they pass this user together with IManagePassword.
		/// </summary>
		public static string IManageUser
		{
			get
			{
				return NSIManageHandler.msIManageUser;
			}
			set
			{
				NSIManageHandler.msIManageUser = value;
			}
		}

		public static string IManagePassword
		{
			get
			{
				return NSIManageHandler.msIManagePassword;
			}
			set
			{
				NSIManageHandler.msIManagePassword = value;
			}
		}

		/// <summary>
		/// A null backing field means the value has not been loaded yet. The first read takes
		/// "IManageDefaultClass" from configuration, falls back to "LEGAL" when that is empty or
		/// the read throws, and caches the result. Because the cache is then non-null, changes made
		/// to the configuration setting elsewhere are not seen until the process restarts.
		/// </summary>
		public static string DefaultIManageClass
		{
			get
			{
				string result;
				if (NSIManageHandler.msDefaultIManageClass != null)
				{
					result = NSIManageHandler.msDefaultIManageClass;
				}
				else
				{
					string sSetting = string.Empty;
					// An exception from the configuration read is dropped and leaves sSetting
					// empty, so the "LEGAL" default is applied.
					try
					{
						sSetting = SharedProc.GetConfigurationSetting("IManageDefaultClass");
					}
					catch (Exception projectError)
					{
						ProjectData.SetProjectError(projectError);
						ProjectData.ClearProjectError();
					}
					if (string.IsNullOrEmpty(sSetting))
					{
						NSIManageHandler.msDefaultIManageClass = "LEGAL";
					}
					else
					{
						NSIManageHandler.msDefaultIManageClass = sSetting;
					}
					result = NSIManageHandler.msDefaultIManageClass;
				}
				return result;
			}
			// Null or empty becomes "LEGAL". The value is written to configuration before the
			// cache is updated, and that write is not wrapped in a try, so if it throws the
			// exception reaches the caller and the cached value stays unchanged.
			set
			{
				if (string.IsNullOrEmpty(value))
				{
					value = "LEGAL";
				}
				SharedProc.SetConfigurationSetting("IManageDefaultClass", value);
				NSIManageHandler.msDefaultIManageClass = value;
			}
		}

		/// <summary>
		/// Works the same way as DefaultIManageClass, with the key "IManageDefaultFolder" and the
		/// fallback "Documents\\Legal".
		/// </summary>
		public static string DefaultIManageFolder
		{
			get
			{
				string result;
				if (NSIManageHandler.msDefaultIManageFolder != null)
				{
					result = NSIManageHandler.msDefaultIManageFolder;
				}
				else
				{
					string sSetting = string.Empty;
					try
					{
						sSetting = SharedProc.GetConfigurationSetting("IManageDefaultFolder");
					}
					catch (Exception projectError)
					{
						ProjectData.SetProjectError(projectError);
						ProjectData.ClearProjectError();
					}
					if (string.IsNullOrEmpty(sSetting))
					{
						NSIManageHandler.msDefaultIManageFolder = "Documents\\Legal";
					}
					else
					{
						NSIManageHandler.msDefaultIManageFolder = sSetting;
					}
					result = NSIManageHandler.msDefaultIManageFolder;
				}
				return result;
			}
			// Null or empty becomes "Documents\\Legal". As with the class setter, configuration is
			// written first and a failure there leaves the cache unchanged.
			set
			{
				if (string.IsNullOrEmpty(value))
				{
					value = "Documents\\Legal";
				}
				SharedProc.SetConfigurationSetting("IManageDefaultFolder", value);
				NSIManageHandler.msDefaultIManageFolder = value;
			}
		}

		public static bool IsRestAPI
		{
			get
			{
				bool result;
				if (NSIManageHandler.mnIsRESTAPI.Equals(1))
				{
					result = true;
				}
				else if (NSIManageHandler.mnIsRESTAPI.Equals(2))
				{
					result = false;
				}
				else if (!NSIManageHandler.bImanageActive)
				{
					NSIManageHandler.mnIsRESTAPI = 2;
					result = false;
				}
				else if (string.IsNullOrEmpty(NSIManageHandler.IManageServer))
				{
					NSIManageHandler.mnIsRESTAPI = 2;
					result = false;
				}
				else if (NSIManageHandler.IManageServer.IndexOf("https://", 0, global::System.StringComparison.CurrentCultureIgnoreCase) == 0)
				{
					NSIManageHandler.mnIsRESTAPI = 1;
					result = true;
				}
				else
				{
					NSIManageHandler.mnIsRESTAPI = 2;
					result = false;
				}
				return result;
			}
		}

		/// <summary>
		/// Outside REST mode this returns true without contacting anything. In REST mode it returns
		/// true only while cIM2Login.CurrentAuthentication is non-null.
		/// </summary>
		public static bool IManageConnected
		{
			get
			{
				bool result;
				if (NSIManageHandler.IsRestAPI)
				{
					if (PeldeLin.cIM2Login.CurrentAuthentication != null)
					{
						result = true;
						return result;
					}
				}
				else
				{
					result = true;
					return result;
				}
				result = false;
				return result;
			}
		}

		/// <summary>
		/// Returns the cache to 0 so that the next IsRestAPI read re-evaluates it. Call this after
		/// changing bImanageActive or IManageServer.
		/// </summary>
		public static void ResetAPI()
		{
			NSIManageHandler.mnIsRESTAPI = 0;
		}

		/// <summary>
		/// When the feature is inactive or not in REST mode, this returns true without touching
		/// sIManageMatter. In REST mode it clears sIManageMatter, looks the matter up through a
		/// stored procedure, and returns true only when the IManageMatter column of the first row
		/// is non-empty, copying that value into sIManageMatter.
		/// </summary>
		public static bool CheckImanageMatter(string sMatter, ref string sIManageMatter)
		{
			bool result;
			if (!NSIManageHandler.bImanageActive)
			{
				result = true;
			}
			else if (!NSIManageHandler.IsRestAPI)
			{
				result = true;
			}
			else
			{
				sIManageMatter = string.Empty;
				string sIManageClient = string.Empty;
				string sIManageMatterNumber = string.Empty;
				string sIManageMatterName = string.Empty;
				DataSet dataSet = null;
				// The matter is sent as a single VarChar parameter named "matter" with size 20.
				OleDbParameter[] parameters = new OleDbParameter[]
				{
				  new OleDbParameter("matter", OleDbType.VarChar, 20) {
					Value = sMatter }
				};
				KHData khdata = null;
				// If obtaining the data object throws, khdata stays null, the query is skipped, no
				// name is found and the method returns false.
				try
				{
					khdata = NetworkSecurity.GetKHD();
				}
				catch (Exception projectError)
				{
					ProjectData.SetProjectError(projectError);
					ProjectData.ClearProjectError();
				}
				try
				{
					if (khdata != null)
					{
						dataSet = khdata.FillDataSetWithoutTransaction("[dbo].[ky_NETSPGetIManageMatterAndClientNumber]", parameters, false);
					}
				}
				catch (Exception projectError2)
				{
					ProjectData.SetProjectError(projectError2);
					ProjectData.ClearProjectError();
				}
				if (dataSet != null)
				{
					// Only the first row of the first table is read. An empty result leaves
					// sIManageMatterName empty, which leads to false.
					if (dataSet.Tables.Count > 0 && (dataSet.Tables[0].Rows.Count > 0))
					{
						sIManageClient = dataSet.Tables[0].Rows[0]["IManageClient"].ToString();
						sIManageMatterNumber = dataSet.Tables[0].Rows[0]["IManageMatterNumber"].ToString();
						sIManageMatterName = dataSet.Tables[0].Rows[0]["IManageMatter"].ToString();
					}
					try
					{
						dataSet.Dispose();
					}
					catch (Exception projectError3)
					{
						ProjectData.SetProjectError(projectError3);
						ProjectData.ClearProjectError();
					}
					dataSet = null;
				}
				// Close and Dispose are guarded separately, so a failure while closing still lets
				// the dispose run.
				if (khdata != null)
				{
					try
					{
						khdata.CloseConnection();
					}
					catch (Exception projectError4)
					{
						ProjectData.SetProjectError(projectError4);
						ProjectData.ClearProjectError();
					}
					try
					{
						khdata.Dispose();
					}
					catch (Exception projectError5)
					{
						ProjectData.SetProjectError(projectError5);
						ProjectData.ClearProjectError();
					}
				}
				if (string.IsNullOrEmpty(sIManageMatterName))
				{
					result = false;
				}
				else
				{
					sIManageMatter = sIManageMatterName;
					result = true;
				}
			}
			return result;
		}

		private static void CheckSelectedWorkspace(string sEvlavelMatter, cIM2WorkSpace oWorkspace)
		{
		}

		/// <summary>
		/// Returns "" for a null, empty or "n/a" id. StrCmp with false compares in binary mode, so
		/// "N/A" is not caught here. Otherwise it connects, asks for a copy of the latest version
		/// in sToPath, and returns the FilePath that GetCopy reports, or "" if any step fails.
		/// </summary>
		public static string GetIMDocument(string sIMDocID, string sToPath)
		{
			string result;
			string sFilePath = "";
			if (string.IsNullOrEmpty(sIMDocID))
			{
				result = "";
			}
			else if (StringType.StrCmp(sIMDocID, "n/a", false).Equals(0))
			{
				result = "";
			}
			else
			{
				WorksiteAdapter worksiteAdapter = null;
				try
				{
					worksiteAdapter = new WorksiteAdapter();
				}
				catch (Exception projectError)
				{
					ProjectData.SetProjectError(projectError);
					result = "";
					ProjectData.ClearProjectError();
					return result;
				}
				if (worksiteAdapter is null)
				{
					result = "";
				}
				else
				{
					// If Connect throws, the method returns "" without calling Disconnect.
					try
					{
						if (string.IsNullOrEmpty(NSIManageHandler.IManageUser))
						{
							worksiteAdapter.Connect(NSIManageHandler.IManageServer);
						}
						else
						{
							worksiteAdapter.Connect(NSIManageHandler.IManageServer, NSIManageHandler.IManageUser, NSIManageHandler.IManagePassword);
						}
					}
					catch (Exception projectError2)
					{
						ProjectData.SetProjectError(projectError2);
						worksiteAdapter = null;
						result = "";
						ProjectData.ClearProjectError();
						return result;
					}
					GetCopyInput getCopyInput;
					try
					{
						getCopyInput = new GetCopyInput();
					}
					catch (Exception projectError3)
					{
						ProjectData.SetProjectError(projectError3);
						worksiteAdapter.Disconnect();
						worksiteAdapter = null;
						result = "";
						ProjectData.ClearProjectError();
						return result;
					}
					try
					{
						getCopyInput.DocumentId = sIMDocID;
						getCopyInput.LatestVersion = true;
						getCopyInput.Path = sToPath;
					}
					catch (Exception projectError4)
					{
						ProjectData.SetProjectError(projectError4);
						getCopyInput = null;
						worksiteAdapter.Disconnect();
						worksiteAdapter = null;
						result = "";
						ProjectData.ClearProjectError();
						return result;
					}
					// If the first GetCopy throws, the copy is retried once into a new subfolder
					// of sToPath named by a GUID with its hyphens removed, which is 32 hex
					// characters, for example "C:\Tmp\" followed by those characters. If the retry
					// also throws, sFilePath stays "" and that is the result.
					try
					{
						sFilePath = worksiteAdapter.GetCopy(getCopyInput).FilePath;
					}
					catch (Exception projectError5)
					{
						ProjectData.SetProjectError(projectError5);
						try
						{
							sToPath = sToPath + "\\" + Guid.NewGuid().ToString().Replace("-", "");
							if (!NetworkSecurity.DirectoryExists(sToPath))
							{
								NetworkSecurity.DirectoryCreate(sToPath);
							}
							getCopyInput.Path = sToPath;
							sFilePath = worksiteAdapter.GetCopy(getCopyInput).FilePath;
						}
						catch (Exception projectError6)
						{
							ProjectData.SetProjectError(projectError6);
							ProjectData.ClearProjectError();
						}
						ProjectData.ClearProjectError();
					}
					// Once connected, Disconnect is attempted on every path from here, and any
					// exception it raises is ignored.
					getCopyInput = null;
					try
					{
						worksiteAdapter.Disconnect();
					}
					catch (Exception projectError7)
					{
						ProjectData.SetProjectError(projectError7);
						ProjectData.ClearProjectError();
					}
					worksiteAdapter = null;
					result = sFilePath;
				}
			}
			return result;
		}

		/// <summary>
		/// Applies the same id guards as GetIMDocument, then checks out the latest version with
		/// IntegratedCheckout set and returns the FilePath from the checkout output. Any failure
		/// before that point returns "".
		/// </summary>
		public static string CheckoutDocument(string sIMDocID, string sToPath)
		{
			string result;
			if (string.IsNullOrEmpty(sIMDocID))
			{
				result = "";
			}
			else if (StringType.StrCmp(sIMDocID, "n/a", false).Equals(0))
			{
				result = "";
			}
			else
			{
				WorksiteAdapter worksiteAdapter = null;
				try
				{
					worksiteAdapter = new WorksiteAdapter();
				}
				catch (Exception projectError)
				{
					ProjectData.SetProjectError(projectError);
					result = "";
					ProjectData.ClearProjectError();
					return result;
				}
				if (worksiteAdapter is null)
				{
					result = "";
				}
				else
				{
					try
					{
						if (string.IsNullOrEmpty(NSIManageHandler.IManageUser))
						{
							worksiteAdapter.Connect(NSIManageHandler.IManageServer);
						}
						else
						{
							worksiteAdapter.Connect(NSIManageHandler.IManageServer, NSIManageHandler.IManageUser, NSIManageHandler.IManagePassword);
						}
					}
					catch (Exception projectError2)
					{
						ProjectData.SetProjectError(projectError2);
						worksiteAdapter = null;
						result = "";
						ProjectData.ClearProjectError();
						return result;
					}
					CheckOutDocumentInput checkOutDocumentInput;
					try
					{
						checkOutDocumentInput = new CheckOutDocumentInput();
					}
					catch (Exception projectError3)
					{
						ProjectData.SetProjectError(projectError3);
						worksiteAdapter.Disconnect();
						worksiteAdapter = null;
						result = "";
						ProjectData.ClearProjectError();
						return result;
					}
					try
					{
						checkOutDocumentInput.DocumentId = sIMDocID;
						checkOutDocumentInput.IntegratedCheckout = true;
						checkOutDocumentInput.LatestVersion = true;
					}
					catch (Exception projectError4)
					{
						ProjectData.SetProjectError(projectError4);
						checkOutDocumentInput = null;
						worksiteAdapter.Disconnect();
						worksiteAdapter = null;
						result = "";
						ProjectData.ClearProjectError();
						return result;
					}
					CheckOutDocumentOutput checkOutDocumentOutput;
					try
					{
						checkOutDocumentOutput = worksiteAdapter.CheckOutDocument(checkOutDocumentInput);
					}
					catch (Exception projectError5)
					{
						ProjectData.SetProjectError(projectError5);
						checkOutDocumentOutput = null;
						checkOutDocumentInput = null;
						worksiteAdapter.Disconnect();
						worksiteAdapter = null;
						result = "";
						ProjectData.ClearProjectError();
						return result;
					}
					string filePath = checkOutDocumentOutput.FilePath;
					checkOutDocumentOutput = null;
					checkOutDocumentInput = null;
					// Unlike GetIMDocument, this Disconnect is not wrapped in a try, so an
					// exception raised here propagates to the caller.
					worksiteAdapter.Disconnect();
					worksiteAdapter = null;
					result = filePath;
				}
			}
			return result;
		}

		/// <summary>
		/// Files the tracked document whose reference is sTrackReference and returns its document
		/// id. If the record already holds an IMDocID, that id is returned and nothing is imported.
		/// Any failure returns "", except that a failure to write the new id back still returns it.
		/// </summary>
		public static string StoreFile(string sTrackReference)
		{
			string result;
			string sToPath = "";
			try
			{
				// The working folder is created before the record is read. CreateATempFolder falls
				// back to the system temp path itself, and if it throws anyway sToPath stays "".
				sToPath = NSIManageHandler.CreateATempFolder();
			}
			catch (Exception projectError)
			{
				ProjectData.SetProjectError(projectError);
				ProjectData.ClearProjectError();
			}
			string sIMDocID = "";
			string sIMClass = NSIManageHandler.DefaultIManageClass;
			string sIMSubClass = "";
			string sIMLocation = NSIManageHandler.DefaultIManageFolder;
			string sFilePath = "";
			string sIMatter = "";
			string sDocument = "";
			string sDocClass = "";
			sIMClass = "";
			sIMLocation = "";
			KHData khdata = null;
			DataSet dataSet = null;
			DataRow dataRow = null;
			// An empty sTrackReference skips the database read and leaves every field empty. The
			// checks further down then return "" because sFilePath is empty.
			if (!StringType.StrCmp(sTrackReference, "", false).Equals(0))
			{
				try
				{
					string sStage = "";
					// Conversions.ToInteger throws for a non-numeric reference. That exception is
					// caught by the outer handler, which cleans up and returns "".
					OleDbParameter[] sParameters = new OleDbParameter[]
					{
					  new OleDbParameter("TrackReference", OleDbType.Integer) {
						Value = Conversions.ToInteger(sTrackReference) }
					};
					try
					{
						khdata = NetworkSecurity.GetKHD();
					}
					catch (Exception projectError2)
					{
						ProjectData.SetProjectError(projectError2);
						ProjectData.ClearProjectError();
					}
					dataSet = null;
					dataRow = null;
					try
					{
						if (khdata != null)
						{
							// Rows[0] throws when the procedure returns no rows. The exception is
							// caught, dataRow stays null and every field keeps its default.
							dataSet = khdata.FillDataSetWithoutTransaction("[dbo].[ky_NETSPIMGetDocInfo]", sParameters, true);
							dataRow = dataSet.Tables[0].Rows[0];
						}
					}
					catch (Exception projectError3)
					{
						ProjectData.SetProjectError(projectError3);
						ProjectData.ClearProjectError();
					}
					try
					{
						// Columns are read in order, so a missing column throws after the earlier
						// fields have already been set and leaves the later ones at their
						// defaults. IMSUBCLASS is optional and is read only when the table
						// contains it.
						if (dataRow != null)
						{
							sStage = "Reading FilePath";
							sFilePath = dataRow["FilePath"].ToString();
							sStage = "Reading IMatter";
							sIMatter = dataRow["IMatter"].ToString();
							sStage = "Reading IMDocID";
							sIMDocID = dataRow["IMDocID"].ToString();
							sStage = "Reading Document";
							sDocument = dataRow["Document"].ToString();
							sStage = "Reading DOCCLASS";
							sDocClass = dataRow["DOCCLASS"].ToString();
							sStage = "Reading IMClass";
							sIMClass = dataRow["IMCLASS"].ToString();
							sStage = "Reading IMLOCATION";
							sIMLocation = dataRow["IMLOCATION"].ToString();
							if (dataRow.Table.Columns.Contains("IMSUBCLASS"))
							{
								sIMSubClass = Conversions.ToString(dataRow["IMSUBCLASS"]);
							}
							dataRow = null;
						}
					}
					catch (Exception projectError4)
					{
						ProjectData.SetProjectError(projectError4);
						ProjectData.ClearProjectError();
					}
					try
					{
						if (dataSet != null)
						{
							try
							{
								dataSet.Dispose();
							}
							catch (Exception projectError5)
							{
								ProjectData.SetProjectError(projectError5);
								ProjectData.ClearProjectError();
							}
							dataSet = null;
						}
					}
					catch (Exception projectError6)
					{
						ProjectData.SetProjectError(projectError6);
						ProjectData.ClearProjectError();
					}
					// The data object is released straight after the read, so no connection stays
					// open during the copy and import. The write-back later opens a new one.
					if (khdata != null)
					{
						try
						{
							khdata.Dispose();
						}
						catch (Exception projectError7)
						{
							ProjectData.SetProjectError(projectError7);
							ProjectData.ClearProjectError();
						}
						khdata = null;
					}
					// FileExists is called only for a non-empty path, so an empty path counts as a
					// missing file.
					bool bFileExists = false;
					if (!string.IsNullOrEmpty(sFilePath))
					{
						try
						{
							bFileExists = NetworkSecurity.FileExists(sFilePath);
						}
						catch (Exception projectError8)
						{
							ProjectData.SetProjectError(projectError8);
							ProjectData.ClearProjectError();
						}
					}
					// Stops with "" when the tracked file path is empty or the file is not on
					// disk and no IMDocID is recorded, before anything is sent to the server.
					if (!bFileExists && string.IsNullOrEmpty(sIMDocID))
					{
						result = "";
						return result;
					}
				}
				catch (Exception projectError9)
				{
					ProjectData.SetProjectError(projectError9);
					if (dataRow != null)
					{
						dataRow = null;
					}
					if (dataSet != null)
					{
						try
						{
							dataSet.Dispose();
						}
						catch (Exception projectError10)
						{
							ProjectData.SetProjectError(projectError10);
							ProjectData.ClearProjectError();
						}
						dataSet = null;
					}
					if (khdata != null)
					{
						try
						{
							khdata.Dispose();
						}
						catch (Exception projectError11)
						{
							ProjectData.SetProjectError(projectError11);
							ProjectData.ClearProjectError();
						}
						khdata = null;
					}
					result = "";
					ProjectData.ClearProjectError();
					return result;
				}
			}
			if (khdata != null)
			{
				try
				{
					khdata.Dispose();
				}
				catch (Exception projectError12)
				{
					ProjectData.SetProjectError(projectError12);
					ProjectData.ClearProjectError();
				}
				khdata = null;
			}
			// A recorded IMDocID is returned as it is, even if the file is missing. Otherwise the
			// file path and matter must be non-empty and the matter must contain a "." because it
			// is split at the last dot. For example, "12345.0001" gives client "12345" and matter
			// number "0001", and "A.B.C" gives client "A.B" and number "C". DOCCLASS only has to
			// be non-empty here.
			if (!StringType.StrCmp(sIMDocID, "", false).Equals(0))
			{
				result = sIMDocID;
			}
			else if (StringType.StrCmp(sFilePath, "", false).Equals(0))
			{
				result = "";
			}
			else if (string.IsNullOrEmpty(sIMatter))
			{
				result = "";
			}
			else if (sIMatter.IndexOf(".") < 0)
			{
				result = string.Empty;
			}
			else if (StringType.StrCmp(sDocClass, "", false).Equals(0))
			{
				result = "";
			}
			else
			{
				// Only a path containing a backslash is copied into sToPath, with sFilePath then
				// repointed at the copy so the import reads the copy. A path without a backslash
				// is imported from where it is. For example, "\\srv\docs\Letter.docx" is copied to
				// sToPath + "\Letter.docx". If the copy is still missing after ten attempts, the
				// method returns "".
				if (sFilePath.LastIndexOf("\\") >= 0)
				{
					int nAttempt = 0;
					// Retries the copy up to ten times, pausing 500 ms after each exception or
					// missing copy, so a source file still held open elsewhere has time to be
					// released; a copy that completes and is confirmed present leaves the loop at
					// once.
					while (nAttempt < 10)
					{
						try
						{
							NetworkSecurity.FileCopy(sFilePath, sToPath + "\\" + sFilePath.Substring(sFilePath.LastIndexOf("\\") + 1), true);
							if (NetworkSecurity.FileExists(sToPath + "\\" + sFilePath.Substring(sFilePath.LastIndexOf("\\") + 1)))
							{
								break;
							}
						}
						catch (Exception projectError13)
						{
							ProjectData.SetProjectError(projectError13);
							ProjectData.ClearProjectError();
						}
						nAttempt = checked(nAttempt + 1);
						Thread.Sleep(500);
					}
					if (!NetworkSecurity.FileExists(sToPath + "\\" + sFilePath.Substring(sFilePath.LastIndexOf("\\") + 1)))
					{
						result = "";
						return result;
					}
					sFilePath = sToPath + "\\" + sFilePath.Substring(sFilePath.LastIndexOf("\\") + 1);
				}
				// The Document column is used as the description when it is set. Otherwise the
				// description is the file name without its extension: "C:\T\Letter.v2.docx"
				// becomes "C:\T\Letter.v2" and then "Letter.v2". With no dot, Substring(0, -1)
				// throws and the full path is used before the folder part is stripped.
				string sDocName = sDocument;
				if (StringType.StrCmp(sDocName, "", false).Equals(0))
				{
					try
					{
						sDocName = sFilePath.Substring(0, sFilePath.LastIndexOf("."));
					}
					catch (Exception projectError14)
					{
						ProjectData.SetProjectError(projectError14);
						sDocName = sFilePath;
						ProjectData.ClearProjectError();
					}
					try
					{
						sDocName = sDocName.Substring(sDocName.LastIndexOf("\\") + 1);
					}
					catch (Exception projectError15)
					{
						ProjectData.SetProjectError(projectError15);
						ProjectData.ClearProjectError();
					}
				}
				string iMClass = sIMClass;
				bool bClassFound = false;
				// The class is kept if it is one of the listed class folders. Otherwise it is
				// taken from a class reference whose Evlavel class is empty, and if neither
				// matches it becomes "DOC".
				foreach (cIManageClassFolder oClassFolder in cIManageClassFolder.ListIManageClassFolders())
				{
					// CompareString with false compares in binary mode, so the class must match
					// exactly, including letter case.
					if (Operators.CompareString(oClassFolder.IManageClass, iMClass, false) == 0)
					{
						bClassFound = true;
						break;
					}
				}
				if (!bClassFound)
				{
					// The loop scans every reference without breaking, so when several have an
					// empty class, the last one's IManageClass wins.
					foreach (cIManageClassReference oClassReference in cIManageClassReference.ListIManageClassReferences())
					{
						if (Operators.CompareString(oClassReference.KeyhouseClass, string.Empty, false) == 0)
						{
							iMClass = oClassReference.IManageClass;
							bClassFound = true;
						}
					}
				}
				if (!bClassFound)
				{
					iMClass = "DOC";
				}
				// The current Windows user name is sent as both the author and the operator.
				string userName = Environment.UserName;
				string sExtension;
				try
				{
					// With no dot in the path, LastIndexOf returns -1 and the +1 gives 0, so the
					// whole path is lowercased instead of throwing. For example, "C:\T\Memo"
					// becomes "c:\t\memo", for which SetProfileType returns "".
					sExtension = sFilePath.Substring(sFilePath.LastIndexOf(".") + 1).ToLower();
				}
				catch (Exception projectError16)
				{
					ProjectData.SetProjectError(projectError16);
					sExtension = "";
					ProjectData.ClearProjectError();
				}
				string sProfileType = "";
				sProfileType = Conversions.ToString(NSIManageHandler.SetProfileType(sExtension));
				string sIMMatterNumber;
				try
				{
					sIMMatterNumber = sIMatter.Substring(sIMatter.LastIndexOf(".") + 1);
				}
				catch (Exception projectError17)
				{
					ProjectData.SetProjectError(projectError17);
					sIMMatterNumber = "";
					ProjectData.ClearProjectError();
				}
				string sIMClient;
				try
				{
					sIMClient = sIMatter.Substring(0, sIMatter.LastIndexOf("."));
				}
				catch (Exception projectError18)
				{
					ProjectData.SetProjectError(projectError18);
					sIMClient = sIMatter;
					ProjectData.ClearProjectError();
				}
				WorksiteAdapter worksiteAdapter = null;
				try
				{
					worksiteAdapter = new WorksiteAdapter();
				}
				catch (Exception projectError19)
				{
					ProjectData.SetProjectError(projectError19);
					ProjectData.ClearProjectError();
				}
				if (worksiteAdapter is null)
				{
					result = "";
				}
				else
				{
					try
					{
						// If Connect throws, the method returns "" without calling Disconnect.
						if (string.IsNullOrEmpty(NSIManageHandler.IManageUser))
						{
							worksiteAdapter.Connect(NSIManageHandler.IManageServer);
						}
						else
						{
							worksiteAdapter.Connect(NSIManageHandler.IManageServer, NSIManageHandler.IManageUser, NSIManageHandler.IManagePassword);
						}
					}
					catch (Exception projectError20)
					{
						ProjectData.SetProjectError(projectError20);
						worksiteAdapter = null;
						result = "";
						ProjectData.ClearProjectError();
						return result;
					}
					ProfileDataItems profileDataItems = null;
					try
					{
						profileDataItems = new ProfileDataItems();
					}
					catch (Exception projectError21)
					{
						ProjectData.SetProjectError(projectError21);
						worksiteAdapter.Disconnect();
						worksiteAdapter = null;
						result = "";
						ProjectData.ClearProjectError();
						return result;
					}
					if (profileDataItems is null)
					{
						worksiteAdapter.Disconnect();
						worksiteAdapter = null;
						result = "";
					}
					else
					{
						try
						{
							// Type, Class, Author and Operator are always added. SubClass is added
							// only when the IMSUBCLASS value is non-empty.
							profileDataItems.Add(ProfileAttribute.Type, sProfileType);
							profileDataItems.Add(ProfileAttribute.Class, iMClass);
							profileDataItems.Add(ProfileAttribute.Author, userName);
							profileDataItems.Add(ProfileAttribute.Operator, userName);
							if (!string.IsNullOrEmpty(sIMSubClass))
							{
								profileDataItems.Add(ProfileAttribute.SubClass, sIMSubClass);
							}
						}
						catch (Exception projectError22)
						{
							ProjectData.SetProjectError(projectError22);
							profileDataItems = null;
							worksiteAdapter.Disconnect();
							worksiteAdapter = null;
							result = "";
							ProjectData.ClearProjectError();
							return result;
						}
						try
						{
							// The description, the client part of the matter and the matter-number
							// part go into Description, Custom1 and Custom2.
							profileDataItems.Add(ProfileAttribute.Description, sDocName);
							profileDataItems.Add(ProfileAttribute.Custom1, sIMClient);
							profileDataItems.Add(ProfileAttribute.Custom2, sIMMatterNumber);
						}
						catch (Exception projectError23)
						{
							ProjectData.SetProjectError(projectError23);
							profileDataItems = null;
							worksiteAdapter.Disconnect();
							worksiteAdapter = null;
							result = "";
							ProjectData.ClearProjectError();
							return result;
						}
						ImportDocumentInput importDocumentInput = null;
						try
						{
							importDocumentInput = new ImportDocumentInput();
						}
						catch (Exception projectError24)
						{
							ProjectData.SetProjectError(projectError24);
							profileDataItems = null;
							worksiteAdapter.Disconnect();
							worksiteAdapter = null;
							result = "";
							ProjectData.ClearProjectError();
							return result;
						}
						if (importDocumentInput is null)
						{
							profileDataItems = null;
							worksiteAdapter.Disconnect();
							worksiteAdapter = null;
							result = "";
						}
						else
						{
							try
							{
								importDocumentInput.DatabaseName = NSIManageHandler.IManageDatabase;
								importDocumentInput.FilePath = sFilePath;
								importDocumentInput.ProfileAttributes = profileDataItems;
								// The destination folder comes from the record's IMLOCATION column
								// and may be empty when that column is empty.
								importDocumentInput.DestinationFolderPath = sIMLocation;
							}
							catch (Exception projectError25)
							{
								ProjectData.SetProjectError(projectError25);
								importDocumentInput = null;
								profileDataItems = null;
								worksiteAdapter.Disconnect();
								worksiteAdapter = null;
								result = "";
								ProjectData.ClearProjectError();
								return result;
							}
							string sNewDocID = "";
							// The first import runs without a dialog, and an exception from it is
							// dropped. If that attempt returns or leaves "", a second attempt is
							// made with ShowFileSaveDialog set and WindowHandle 0, and a failure
							// of the second attempt returns "".
							try
							{
								sNewDocID = worksiteAdapter.ImportDocument(importDocumentInput);
							}
							catch (Exception projectError26)
							{
								ProjectData.SetProjectError(projectError26);
								ProjectData.ClearProjectError();
							}
							if (StringType.StrCmp(sNewDocID, "", false).Equals(0))
							{
								importDocumentInput.ShowFileSaveDialog = true;
								importDocumentInput.WindowHandle = 0;
								try
								{
									sNewDocID = worksiteAdapter.ImportDocument(importDocumentInput);
								}
								catch (Exception projectError27)
								{
									ProjectData.SetProjectError(projectError27);
									Exception ex = projectError27;
									sNewDocID = "Import failed." + ex.ToString() + ": " + ex.Message;
									importDocumentInput = null;
									profileDataItems = null;
									worksiteAdapter.Disconnect();
									worksiteAdapter = null;
									result = "";
									ProjectData.ClearProjectError();
									return result;
								}
							}
							importDocumentInput = null;
							profileDataItems = null;
							worksiteAdapter.Disconnect();
							worksiteAdapter = null;
							if (StringType.StrCmp(sNewDocID, "", false).Equals(0))
							{
								result = "";
							}
							else
							{
								if (!StringType.StrCmp(sTrackReference, "", false).Equals(0))
								{
									if (khdata != null)
									{
										try
										{
											khdata.Dispose();
										}
										catch (Exception projectError28)
										{
											ProjectData.SetProjectError(projectError28);
											ProjectData.ClearProjectError();
										}
									}
									try
									{
										khdata = NetworkSecurity.GetKHD();
									}
									catch (Exception projectError29)
									{
										ProjectData.SetProjectError(projectError29);
										ProjectData.ClearProjectError();
									}
									// The new id is written back against the integer track
									// reference as a VarChar of up to 500 characters. The data
									// object is disposed afterwards whether or not the call
									// succeeded.
									OleDbParameter[] parameters = new OleDbParameter[]
									{
									  new OleDbParameter("TrackReference", OleDbType.Integer) {
										Value = Conversions.ToInteger(sTrackReference) },
									  new OleDbParameter("IMDocID", OleDbType.VarChar, 500) {
										Value = sNewDocID }
									};
									try
									{
										if (khdata != null)
										{
											khdata.ExecuteNonQuery("[dbo].[ky_NETSPStoreIMTrackRef]", parameters, false);
										}
									}
									catch (Exception projectError31)
									{
										ProjectData.SetProjectError(projectError31);
										ProjectData.ClearProjectError();
									}
									if (khdata != null)
									{
										try
										{
											khdata.Dispose();
										}
										catch (Exception projectError30)
										{
											ProjectData.SetProjectError(projectError30);
											ProjectData.ClearProjectError();
										}
										khdata = null;
									}
								}
								result = sNewDocID;
							}
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Maps a lowercase extension to a profile type code using exact, case-sensitive matches,
		/// which is why StoreFile lowercases the extension first. For example, "docx" gives
		/// "WORDX", "rtf" gives "WORD" and "csv" gives "EXCEL", while an unlisted or empty
		/// extension gives "".
		/// </summary>
		private static object SetProfileType(string sExtension)
		{
			string result = "";
			switch (sExtension)
			{
				case "doc":
				case "rtf":
					result = "WORD";
					break;
				case "docx":
					result = "WORDX";
					break;
				case "dot":
				case "dotx":
					result = "WORDXT";
					break;
				case "txt":
					result = "ANSI";
					break;
				case "pdf":
					result = "ACROBAT";
					break;
				case "gif":
					result = "GIF";
					break;
				case "xls":
				case "csv":
					result = "EXCEL";
					break;
				case "xlsx":
					result = "EXCELX";
					break;
				case "html":
				case "htm":
					result = "HTML";
					break;
				case "ppt":
					result = "PPT";
					break;
				case "pptx":
					result = "PPTX";
					break;
				case "jpg":
				case "jpeg":
					result = "JPEG";
					break;
				case "pub":
					result = "PUB";
					break;
				case "vsd":
					result = "VISIO";
					break;
				case "tif":
				case "tiff":
					result = "TIFF";
					break;
				case "bmp":
					result = "BMP";
					break;
				case "xml":
					result = "XML";
					break;
				case "wmf":
					result = "WMF";
					break;
				case "msg":
					result = "MIME";
					break;
				case "png":
					result = "PNG";
					break;
			}
			return result;
		}

		/// <summary>
		/// Builds the path of the system temp folder followed by "IMHandlerWrk\" + yyyyMMdd + "\" +
		/// HHmmss. Path.GetTempPath ends with a separator, so plain concatenation yields a valid
		/// path. If anything inside the try fails, the system temp path itself is returned.
		/// </summary>
		private static string CreateATempFolder()
		{
			// The time has one-second resolution, so two calls within the same second share one
			// folder.
			string sDate = DateTime.Today.ToString("yyyyMMdd");
			string sTime = DateTime.Now.ToString("HHmmss");
			// The root folder is created outside the try, so a failure here propagates to the
			// caller, where StoreFile catches it.
			if (!NetworkSecurity.DirectoryExists(global::System.IO.Path.GetTempPath() + "IMHandlerWrk"))
			{
				NetworkSecurity.DirectoryCreate(global::System.IO.Path.GetTempPath() + "IMHandlerWrk");
			}
			string sTempFolder = "";
			try
			{
				if (NetworkSecurity.DirectoryGetDirectories(global::System.IO.Path.GetTempPath() + "IMHandlerWrk").Length > 0)
				{
					string[] asDirectories = NetworkSecurity.DirectoryGetDirectories(global::System.IO.Path.GetTempPath() + "IMHandlerWrk");
					for (int nIndex = 0; nIndex < asDirectories.Length; nIndex++)
					{
						string sDirectory = asDirectories[nIndex];
						string sDirectoryName = sDirectory.Substring(sDirectory.LastIndexOf("\\") + 1);
						// Any subfolder whose name is not today's yyyyMMdd value is deleted
						// recursively, including folders whose names are not dates, which clears
						// work left from earlier days. Failed deletions are ignored.
						if (!StringType.StrCmp(sDirectoryName, sDate, false).Equals(0))
						{
							try
							{
								if (NetworkSecurity.DirectoryExists(sDirectory))
								{
									NetworkSecurity.DirectoryDelete(sDirectory, true);
								}
							}
							catch (Exception projectError)
							{
								ProjectData.SetProjectError(projectError);
								ProjectData.ClearProjectError();
							}
						}
					}
				}
				if (!NetworkSecurity.DirectoryExists(global::System.IO.Path.GetTempPath() + "IMHandlerWrk\\" + sDate))
				{
					NetworkSecurity.DirectoryCreate(global::System.IO.Path.GetTempPath() + "IMHandlerWrk\\" + sDate);
				}
				if (!NetworkSecurity.DirectoryExists(global::System.IO.Path.GetTempPath() + "IMHandlerWrk\\" + sDate + "\\" + sTime))
				{
					NetworkSecurity.DirectoryCreate(global::System.IO.Path.GetTempPath() + "IMHandlerWrk\\" + sDate + "\\" + sTime);
				}
				sTempFolder = global::System.IO.Path.GetTempPath() + "IMHandlerWrk\\" + sDate + "\\" + sTime;
			}
			catch (Exception projectError2)
			{
				ProjectData.SetProjectError(projectError2);
				ProjectData.ClearProjectError();
			}
			// An empty result means the try failed before the path was assigned, so the system
			// temp path is used instead.
			if (StringType.StrCmp(sTempFolder, "", false).Equals(0))
			{
				sTempFolder = global::System.IO.Path.GetTempPath();
			}
			return sTempFolder;
		}

		public NSIManageHandler()
		{
		}

		/// <summary>
		/// Backing field for IManageUser. Its null or empty state selects the one-argument Connect
		/// overload.
		/// </summary>
		private static string msIManageUser;

		private static string msIManagePassword;

		/// <summary>
		/// 0 means not yet evaluated, 1 means REST and 2 means not REST. IsRestAPI sets it and
		/// ResetAPI returns it to 0.
		/// </summary>
		private static int mnIsRESTAPI;

		/// <summary>
		/// Null means not yet loaded from configuration. Once set by the getter or the setter, it
		/// is never null again.
		/// </summary>
		private static string msDefaultIManageClass;

		/// <summary>
		/// Null means not yet loaded. It follows the same caching rule as msDefaultIManageClass.
		/// </summary>
		private static string msDefaultIManageFolder;
	}
}
