/*
 * Connects this application's matters and tracked documents to a document-management server
 * reached through WorksiteAdapter, holding all settings in static fields shared by every caller in
 * the process. Configuration loads lazily: bIManageActive asks the database once whether the
 * integration is on, then ReadIManageConfig fills the server, database and matter-field values,
 * and IsRestAPI caches whether the server address is an https URL. SetHandlerCode loads the
 * per-user credentials that ListIMDocs and StoreFile use whenever a user name is present.
 * ListIMDocs returns an XML list of a matter's remote documents. StoreFile copies a tracked file
 * to a dated temp folder, imports it with a built profile and records the returned id. Most
 * failures are caught and turned into empty results rather than thrown.
 */
using PeldeLin;
using GarlaZo;
using KHCommonControls;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using VelvatixEvlavelIntegration;
using VelvatixEvlavelIntegration.Domain;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using System.Xml;
namespace DaldaNo
{
	/// <summary>
	/// All members are static, so cached settings and credentials live for the whole process and
	/// are shared by every caller.
	/// </summary>
	public class IManageHandler
	{
		/// <summary>
		/// Handler code whose credentials are currently loaded; SetHandlerCode compares against it
		/// to decide whether to reload.
		/// </summary>
		private static string msHandlerCode;

		/// <summary>
		/// Three-state cache for bIManageActive: 0 means not yet checked, 1 means active, and 2
		/// means inactive or the check failed.
		/// </summary>
		private static int nImanageActive;

		/// <summary>
		/// Null means not loaded yet. ReadIManageConfig sets all three of these fields to empty
		/// first, so after one load they are never null again, even when the integration is
		/// inactive.
		/// </summary>
		private static string msIManageServer;

		private static string msIManageDatabase;

		private static string msIManageMapTo;

		/// <summary>
		/// Three-state cache for IsRestAPI: 0 means unknown, 1 means REST and 2 means not REST.
		/// ResetAPI puts it back to 0.
		/// </summary>
		private static int mnIsRESTAPI;

		/// <summary>
		/// Both defaults stay null until their property is first read. Once set, a value, including
		/// a fallback, is kept and never reloaded.
		/// </summary>
		private static string msDefaultIManageClass;

		private static string msDefaultIManageFolder;

		/// <summary>
		/// Hold decrypted values from the user settings. An empty user name makes the adapter
		/// connect with the server address alone.
		/// </summary>
		private static string msIManageUser;

		private static string msIManagePassword;

		public static string IManageUser
		{
			get
			{
				return IManageHandler.msIManageUser;
			}
			set
			{
				IManageHandler.msIManageUser = value;
			}
		}

		public static string IManagePassword
		{
			get
			{
				return IManageHandler.msIManagePassword;
			}
			set
			{
				IManageHandler.msIManagePassword = value;
			}
		}

		/// <summary>
		/// Loads the decrypted user ID and password stored for a handler code with two calls to the
		/// user-settings procedure. A repeat call with the same non-empty code returns at once, so
		/// a failed lookup is not retried until a different code arrives. The comparison is binary,
		/// so codes differing only in case count as different. An empty stored code never matches,
		/// so the first call always loads.
		/// </summary>
		public static void SetHandlerCode(string sHandlerCode)
		{
			if (!string.IsNullOrEmpty(IManageHandler.msHandlerCode) && Operators.CompareString(IManageHandler.msHandlerCode, sHandlerCode, false) == 0)
			{
				return;
			}
			IManageHandler.msHandlerCode = sHandlerCode;
			// Both credentials are cleared before any lookup, so a failure partway leaves them
			// empty rather than holding the previous handler's values.
			IManageHandler.IManageUser = string.Empty;
			IManageHandler.IManagePassword = string.Empty;
			string sSQL = "[dbo].[Ky_NETGetUserSettings] '%01', '%02'";
			// Single quotes are doubled because the code is spliced into a quoted SQL literal; for
			// example ab'c becomes ab''c.
			sSQL = sSQL.Replace("%01", IManageHandler.msHandlerCode.Replace("'", "''"));
			sSQL = sSQL.Replace("%02", "IManageUserID");
			DataSet dataSet = null;
			try
			{
				dataSet = SharedGlobals.GetDataSet(sSQL);
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				IManageHandler.IManageUser = string.Empty;
				ProjectData.ClearProjectError();
				// Returning here also skips the password lookup, so the password stays empty from
				// the reset above.
				return;
			}
			if (dataSet == null)
			{
				IManageHandler.IManageUser = string.Empty;
				return;
			}
			// A result with no tables is handled like a failed query: it is disposed and the user
			// stays empty.
			if (checked(dataSet.Tables.Count) == 0)
			{
				dataSet.Dispose();
				dataSet = null;
				IManageHandler.IManageUser = string.Empty;
				return;
			}
			// Only the Value column of the first row is read, and it is decrypted before being
			// stored. When there are no rows, the user stays empty from the reset above.
			if (dataSet.Tables[0].Rows.Count > 0)
			{
				IManageHandler.IManageUser = Encryption.Decrypt(dataSet.Tables[0].Rows[0]["Value"].ToString());
			}
			dataSet.Dispose();
			dataSet = null;
			// The second lookup reuses the same template with the setting name IManagePassword.
			sSQL = "[dbo].[Ky_NETGetUserSettings] '%01', '%02'";
			sSQL = sSQL.Replace("%01", IManageHandler.msHandlerCode.Replace("'", "''"));
			sSQL = sSQL.Replace("%02", "IManagePassword");
			dataSet = null;
			try
			{
				dataSet = SharedGlobals.GetDataSet(sSQL);
			}
			catch (Exception ex2)
			{
				ProjectData.SetProjectError(ex2);
				IManageHandler.IManagePassword = string.Empty;
				ProjectData.ClearProjectError();
				return;
			}
			if (dataSet == null)
			{
				IManageHandler.IManagePassword = string.Empty;
				return;
			}
			if (checked(dataSet.Tables.Count) == 0)
			{
				dataSet.Dispose();
				dataSet = null;
				IManageHandler.IManagePassword = string.Empty;
				return;
			}
			// The password was reset before these lookups, so if no row comes back it stays
			// empty.
			if (dataSet.Tables[0].Rows.Count > 0)
			{
				IManageHandler.IManagePassword = Encryption.Decrypt(dataSet.Tables[0].Rows[0]["Value"].ToString());
			}
			dataSet.Dispose();
			dataSet = null;
		}

		/// <summary>
		/// Runs the activation procedure once per process and caches the outcome. The cache is set
		/// to 2 before querying, so any failure, a missing row or an ACTIVE value other than 1
		/// leaves the integration inactive, and the query is not repeated.
		/// </summary>
		public static bool bIManageActive
		{
			get
			{
				if (IManageHandler.nImanageActive == 0)
				{
					IManageHandler.nImanageActive = 2;
					DataSet dataSet = null;
					DataRow dataRow = null;
					string sSQL = "[dbo].[ky_NETSPCheckImanageActive]";
					try
					{
						dataSet = SharedGlobals.GetDataSet(sSQL);
						// Rows[0] throws on an empty table; the catch leaves dataRow null, which
						// counts as inactive.
						dataRow = dataSet.Tables[0].Rows[0];
					}
					catch (Exception ex)
					{
						ProjectData.SetProjectError(ex);
						Exception ex2 = ex;
						ProjectData.ClearProjectError();
					}
					try
					{
						if (dataRow != null)
						{
							// Uses VB late-bound object equality, so the column value is converted
							// before it is compared with 1 rather than needing to be an exact
							// Int32.
							if (Operators.ConditionalCompareObjectEqual(dataRow["ACTIVE"], 1, false))
							{
								IManageHandler.nImanageActive = 1;
							}
							dataRow = null;
						}
					}
					catch (Exception ex3)
					{
						ProjectData.SetProjectError(ex3);
						Exception ex4 = ex3;
						ProjectData.ClearProjectError();
					}
					try
					{
						if (dataSet != null)
						{
							dataSet.Dispose();
							dataSet = null;
						}
					}
					catch (Exception ex5)
					{
						ProjectData.SetProjectError(ex5);
						Exception ex6 = ex5;
						ProjectData.ClearProjectError();
					}
				}
				return IManageHandler.nImanageActive == 1;
			}
		}

		/// <summary>
		/// The first read triggers ReadIManageConfig. The two private properties below do the same,
		/// and whichever is read first loads all three values.
		/// </summary>
		public static string IManageServer
		{
			get
			{
				if (IManageHandler.msIManageServer == null)
				{
					IManageHandler.ReadIManageConfig();
				}
				return IManageHandler.msIManageServer;
			}
		}

		private static string IManageDatabase
		{
			get
			{
				if (IManageHandler.msIManageDatabase == null)
				{
					IManageHandler.ReadIManageConfig();
				}
				return IManageHandler.msIManageDatabase;
			}
		}

		private static string IManageMapTo
		{
			get
			{
				if (IManageHandler.msIManageMapTo == null)
				{
					IManageHandler.ReadIManageConfig();
				}
				return IManageHandler.msIManageMapTo;
			}
		}

		/// <summary>
		/// The fields are set to empty before the active check. When the integration is off or the
		/// procedure fails, the properties therefore return empty strings and never query again.
		/// </summary>
		private static void ReadIManageConfig()
		{
			IManageHandler.msIManageServer = string.Empty;
			IManageHandler.msIManageDatabase = string.Empty;
			IManageHandler.msIManageMapTo = string.Empty;
			if (!IManageHandler.bIManageActive)
			{
				return;
			}
			DataSet dataSet = null;
			DataRow dataRow = null;
			string sSQL = "[dbo].[ky_NETSPGetImanageCfg]";
			try
			{
				dataSet = SharedGlobals.GetDataSet(sSQL);
				// Only the first row of the first table is used. An empty table throws here, and
				// the catch leaves all three values empty.
				dataRow = dataSet.Tables[0].Rows[0];
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception ex2 = ex;
				ProjectData.ClearProjectError();
			}
			try
			{
				if (dataRow != null)
				{
					// Columns are read in this order. If a later column is missing, the values
					// already read are kept and the rest stay empty.
					IManageHandler.msIManageDatabase = Conversions.ToString(dataRow["IManageDatabase"]);
					IManageHandler.msIManageServer = dataRow["IManageInstance"].ToString();
					IManageHandler.msIManageMapTo = dataRow["MatterField"].ToString();
					dataRow = null;
				}
			}
			catch (Exception ex3)
			{
				ProjectData.SetProjectError(ex3);
				Exception ex4 = ex3;
				ProjectData.ClearProjectError();
			}
			try
			{
				if (dataSet != null)
				{
					dataSet.Dispose();
					dataSet = null;
				}
			}
			catch (Exception ex5)
			{
				ProjectData.SetProjectError(ex5);
				Exception ex6 = ex5;
				ProjectData.ClearProjectError();
			}
		}

		/// <summary>
		/// Reads the system setting once. An empty or failed read falls back to LEGAL, and that
		/// fallback is cached as well.
		/// </summary>
		public static string DefaultIManageClass
		{
			get
			{
				if (IManageHandler.msDefaultIManageClass != null)
				{
					return IManageHandler.msDefaultIManageClass;
				}
				string text = string.Empty;
				try
				{
					text = CommonMethods.GetSystemSettings("IManageDefaultClass");
				}
				catch (Exception ex)
				{
					ProjectData.SetProjectError(ex);
					ProjectData.ClearProjectError();
				}
				if (string.IsNullOrEmpty(text))
				{
					IManageHandler.msDefaultIManageClass = "LEGAL";
				}
				else
				{
					IManageHandler.msDefaultIManageClass = text;
				}
				return IManageHandler.msDefaultIManageClass;
			}
		}

		/// <summary>
		/// Same pattern as DefaultIManageClass, with the fallback folder Documents\Legal.
		/// </summary>
		public static string DefaultIManageFolder
		{
			get
			{
				if (IManageHandler.msDefaultIManageFolder != null)
				{
					return IManageHandler.msDefaultIManageFolder;
				}
				string text = string.Empty;
				try
				{
					text = CommonMethods.GetSystemSettings("IManageDefaultFolder");
				}
				catch (Exception ex)
				{
					ProjectData.SetProjectError(ex);
					ProjectData.ClearProjectError();
				}
				if (string.IsNullOrEmpty(text))
				{
					IManageHandler.msDefaultIManageFolder = "Documents\\Legal";
				}
				else
				{
					IManageHandler.msDefaultIManageFolder = text;
				}
				return IManageHandler.msDefaultIManageFolder;
			}
		}

		public static bool IsRestAPI
		{
			get
			{
				if (IManageHandler.mnIsRESTAPI == 1)
				{
					return true;
				}
				if (IManageHandler.mnIsRESTAPI == 2)
				{
					return false;
				}
				if (!IManageHandler.bIManageActive)
				{
					IManageHandler.mnIsRESTAPI = 2;
					return false;
				}
				if (string.IsNullOrEmpty(IManageHandler.IManageServer))
				{
					IManageHandler.mnIsRESTAPI = 2;
					return false;
				}
				if (IManageHandler.IManageServer.IndexOf("https://", 0, StringComparison.CurrentCultureIgnoreCase) == 0)
				{
					IManageHandler.mnIsRESTAPI = 1;
					return true;
				}
				IManageHandler.mnIsRESTAPI = 2;
				return false;
			}
		}

		/// <summary>
		/// Outside REST mode this always reports true. In REST mode it depends only on
		/// cIM2Login.CurrentAuthentication being set.
		/// </summary>
		public static bool IManageConnected
		{
			get
			{
				if (IManageHandler.IsRestAPI)
				{
					if (cIM2Login.CurrentAuthentication != null)
					{
						return true;
					}
				}
				else
				{
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Clears only the REST cache. The server address and active flag stay cached, so the next
		/// IsRestAPI read re-evaluates the same address.
		/// </summary>
		public static void ResetAPI()
		{
			IManageHandler.mnIsRESTAPI = 0;
		}

		/// <summary>
		/// Returns true without touching sIManageMatter when the integration is inactive or not in
		/// REST mode, so callers in those modes get their ref value back unchanged.
		/// </summary>
		public static bool CheckImanageMatter(string sMatter, ref string sIManageMatter)
		{
			if (!IManageHandler.bIManageActive)
			{
				return true;
			}
			if (!IManageHandler.IsRestAPI)
			{
				return true;
			}
			// For REST the out value is cleared and then given the IManageMatter value found; the
			// result reports whether one exists.
			sIManageMatter = string.Empty;
			string sClient = string.Empty;
			string sMatterNumber = string.Empty;
			string sMatterValue = string.Empty;
			DataSet dataSet = null;
			try
			{
				string sSQL = "EXEC [dbo].[ky_NETSPGetIManageMatterAndClientNumber] '%01'";
				// The matter is quote-doubled before it is spliced into the procedure call.
				sSQL = sSQL.Replace("%01", sMatter.Replace("'", "''"));
				dataSet = SharedGlobals.GetDataSet(sSQL);
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				ProjectData.ClearProjectError();
			}
			if (dataSet != null)
			{
				// Client and matter number are read too, but only the IManageMatter column decides
				// the result.
				if (checked(dataSet.Tables.Count) > 0 && checked(dataSet.Tables[0].Rows.Count) > 0)
				{
					sClient = dataSet.Tables[0].Rows[0]["IManageClient"].ToString();
					sMatterNumber = dataSet.Tables[0].Rows[0]["IManageMatterNumber"].ToString();
					sMatterValue = dataSet.Tables[0].Rows[0]["IManageMatter"].ToString();
				}
				dataSet.Dispose();
				dataSet = null;
			}
			sIManageMatter = sMatterValue;
			// For example, a row with IManageMatter 1234.0001 gives true and sets the ref to
			// 1234.0001. No row, a failed query or an empty column gives false with the ref empty.
			return !string.IsNullOrEmpty(sMatterValue);
		}

		private static void CheckSelectedWorkspace(string sEvlavelMatter, cIM2WorkSpace oWorkspace)
		{
		}

		/// <summary>
		/// Builds an IMDocs root element and returns it with no children whenever sIMMatter is
		/// empty, the adapter cannot be created or connected, or the search fails. Each failure in
		/// these steps ends in the same empty document rather than an exception. On success, each
		/// found document becomes a Doc child with its attributes.
		/// </summary>
		public static XmlDocument ListIMDocs(string sMatter, string sIMMatter)
		{
			checked
			{
				XmlDocument result;
				XmlDocument xmlDocument = new XmlDocument();
				XmlElement xmlRoot = xmlDocument.CreateElement("IMDocs");
				xmlDocument.AppendChild(xmlRoot);
				string sClientId = "";
				string sMatterId = "";
				if (Operators.CompareString(sIMMatter, "", false) == 0)
				{
					result = xmlDocument;
				}
				else
				{
					// sIMMatter is split at its first dot, so 1234.0001.A gives client 1234 and
					// matter 0001.A. With no dot, IndexOf returns -1 and Substring throws, which
					// leaves the whole value as the client and the matter empty.
					sClientId = sIMMatter;
					try
					{
						sClientId = sIMMatter.Substring(0, sIMMatter.IndexOf("."));
						sMatterId = sIMMatter.Substring(sIMMatter.IndexOf(".") + 1);
					}
					catch (Exception ex)
					{
						ProjectData.SetProjectError(ex);
						Exception ex2 = ex;
						ProjectData.ClearProjectError();
					}
					WorksiteAdapter worksiteAdapter = null;
					try
					{
						worksiteAdapter = new WorksiteAdapter();
					}
					catch (Exception ex3)
					{
						ProjectData.SetProjectError(ex3);
						ProjectData.ClearProjectError();
					}
					if (worksiteAdapter == null)
					{
						result = xmlDocument;
					}
					else
					{
						try
						{
							// Without a stored user name the adapter connects with the server
							// address alone. Otherwise it uses the credentials loaded by
							// SetHandlerCode.
							if (string.IsNullOrEmpty(IManageHandler.IManageUser))
							{
								worksiteAdapter.Connect(IManageHandler.IManageServer);
							}
							else
							{
								worksiteAdapter.Connect(IManageHandler.IManageServer, IManageHandler.IManageUser, IManageHandler.IManagePassword);
							}
							worksiteAdapter.MaxRowsForSearch = 9999;
							worksiteAdapter.MaxRowsNonSearch = 9999;
						}
						catch (Exception ex4)
						{
							ProjectData.SetProjectError(ex4);
							worksiteAdapter = null;
							result = xmlDocument;
							ProjectData.ClearProjectError();
							return result;
						}
						SearchDocumentsByClientAndMatterInput searchDocumentsByClientAndMatterInput = null;
						try
						{
							searchDocumentsByClientAndMatterInput = new SearchDocumentsByClientAndMatterInput();
							// The database comes from ReadIManageConfig, so it is empty when the
							// integration is off or its config failed to load.
							searchDocumentsByClientAndMatterInput.Database = IManageHandler.IManageDatabase;
							searchDocumentsByClientAndMatterInput.MatterId = sMatterId;
							searchDocumentsByClientAndMatterInput.ClientId = sClientId;
						}
						catch (Exception ex5)
						{
							ProjectData.SetProjectError(ex5);
							Exception ex6 = ex5;
							searchDocumentsByClientAndMatterInput = null;
							try
							{
								worksiteAdapter.Disconnect();
							}
							catch (Exception ex7)
							{
								ProjectData.SetProjectError(ex7);
								Exception ex8 = ex7;
								ProjectData.ClearProjectError();
							}
							worksiteAdapter = null;
							result = xmlDocument;
							ProjectData.ClearProjectError();
							return result;
						}
						Documents documents;
						try
						{
							documents = worksiteAdapter.SearchDocumentsByClientAndMatter(searchDocumentsByClientAndMatterInput);
						}
						catch (Exception ex9)
						{
							ProjectData.SetProjectError(ex9);
							Exception ex10 = ex9;
							searchDocumentsByClientAndMatterInput = null;
							try
							{
								worksiteAdapter.Disconnect();
							}
							catch (Exception ex11)
							{
								ProjectData.SetProjectError(ex11);
								Exception ex12 = ex11;
								ProjectData.ClearProjectError();
							}
							worksiteAdapter = null;
							result = xmlDocument;
							ProjectData.ClearProjectError();
							return result;
						}
						// The adapter is disconnected and released before the loop reads the
						// returned Documents collection.
						searchDocumentsByClientAndMatterInput = null;
						try
						{
							worksiteAdapter.Disconnect();
						}
						catch (Exception ex13)
						{
							ProjectData.SetProjectError(ex13);
							Exception ex14 = ex13;
							ProjectData.ClearProjectError();
						}
						worksiteAdapter = null;
						// The inclusive upper bound is Count() minus one; an empty collection
						// gives -1, so the loop does not run and the empty root is returned.
						int nLastIndex = documents.Count() - 1;
						for (int i = 0; i <= nLastIndex; i++)
						{
							// Each document has its own try, so one bad entry is skipped without
							// stopping the rest.
							try
							{
								Document document = documents[i] as Document;
								string sDescription = "";
								string sEmailFrom = "";
								string sEmailTo = "";
								string sEmailSent = "";
								string sDocumentDate = "";
								try
								{
									sDescription = document.Description.ToString();
								}
								catch (Exception ex15)
								{
									ProjectData.SetProjectError(ex15);
									Exception ex16 = ex15;
									ProjectData.ClearProjectError();
								}
								try
								{
									// Formatted as sortable yyyyMMdd HH:mm:ss text. A failed
									// format leaves the value empty, and DocumentDate is then
									// omitted.
									sDocumentDate = Strings.Format(document.FileModifyDate, "yyyyMMdd HH:mm:ss");
								}
								catch (Exception ex17)
								{
									ProjectData.SetProjectError(ex17);
									Exception ex18 = ex17;
									ProjectData.ClearProjectError();
								}
								try
								{
									sEmailFrom = "";
									sEmailTo = "";
									sEmailSent = "";
									// E-mail fields are filled only for documents whose type is
									// MIME and whose class is E-MAIL, both compared after
									// upper-casing. All other documents get empty EmailFrom and
									// EmailTo.
									if (Operators.CompareString(document.TypeId.ToString().ToUpper(), "MIME", false) == 0 && Operators.CompareString(document.ClassId.ToString().ToUpper(), "E-MAIL", false) == 0)
									{
										// The sender comes from Custom13 and the recipients from
										// Custom14 and Custom15, joined by a semicolon and space;
										// for example, a and b give a; b. The sent time comes from
										// Custom21.
										sEmailFrom = document.Custom13.ToString();
										if (!string.IsNullOrEmpty(document.Custom14.ToString()))
										{
											sEmailTo = document.Custom14.ToString();
										}
										else
										{
											sEmailTo = "";
										}
										if (string.IsNullOrEmpty(sEmailTo))
										{
											sEmailTo = "";
										}
										try
										{
											if (!string.IsNullOrEmpty(document.Custom15))
											{
												if (Operators.CompareString(sEmailTo, "", false) != 0)
												{
													sEmailTo += "; ";
												}
												sEmailTo += document.Custom15;
											}
										}
										catch (Exception ex19)
										{
											ProjectData.SetProjectError(ex19);
											Exception ex20 = ex19;
											ProjectData.ClearProjectError();
										}
										try
										{
											sEmailSent = Strings.Format(document.Custom21.Value, "yyyyMMdd HH:mm:ss");
										}
										catch (Exception ex21)
										{
											ProjectData.SetProjectError(ex21);
											Exception ex22 = ex21;
											ProjectData.ClearProjectError();
										}
										// For e-mail documents that reach this point, a blank
										// sender or recipient list is written as [undisclosed]
										// instead of an empty attribute.
										if (Operators.CompareString(sEmailFrom.Trim(), "", false) == 0)
										{
											sEmailFrom = "[undisclosed]";
										}
										if (Operators.CompareString(sEmailTo.Trim(), "", false) == 0)
										{
											sEmailTo = "[undisclosed]";
										}
									}
								}
								catch (Exception ex23)
								{
									ProjectData.SetProjectError(ex23);
									Exception ex24 = ex23;
									ProjectData.ClearProjectError();
								}
								// The Doc element is appended before its attributes are set, so an
								// exception while filling them leaves an element holding only the
								// attributes set so far.
								XmlElement xmlElement = xmlDocument.CreateElement("Doc");
								xmlRoot.AppendChild(xmlElement);
								XmlAttribute xmlAttribute = xmlDocument.CreateAttribute("DocId");
								xmlAttribute.Value = document.Id.ToString();
								xmlElement.Attributes.Append(xmlAttribute);
								xmlAttribute = xmlDocument.CreateAttribute("Description");
								xmlAttribute.Value = sDescription;
								xmlElement.Attributes.Append(xmlAttribute);
								xmlAttribute = xmlDocument.CreateAttribute("ClassId");
								xmlAttribute.Value = document.ClassId.ToString().ToUpper();
								xmlElement.Attributes.Append(xmlAttribute);
								xmlAttribute = xmlDocument.CreateAttribute("TypeId");
								xmlAttribute.Value = document.TypeId;
								xmlElement.Attributes.Append(xmlAttribute);
								xmlAttribute = xmlDocument.CreateAttribute("EmailFrom");
								xmlAttribute.Value = sEmailFrom;
								xmlElement.Attributes.Append(xmlAttribute);
								xmlAttribute = xmlDocument.CreateAttribute("EmailTo");
								xmlAttribute.Value = sEmailTo;
								xmlElement.Attributes.Append(xmlAttribute);
								// EmailSent and DocumentDate are written only when non-empty,
								// unlike the attributes above, which are always written.
								if (Operators.CompareString(sEmailSent, "", false) != 0)
								{
									xmlAttribute = xmlDocument.CreateAttribute("EmailSent");
									xmlAttribute.Value = sEmailSent;
									xmlElement.Attributes.Append(xmlAttribute);
								}
								if (Operators.CompareString(sDocumentDate, "", false) != 0)
								{
									xmlAttribute = xmlDocument.CreateAttribute("DocumentDate");
									xmlAttribute.Value = sDocumentDate;
									xmlElement.Attributes.Append(xmlAttribute);
								}
							}
							catch (Exception ex25)
							{
								ProjectData.SetProjectError(ex25);
								Exception ex26 = ex25;
								ProjectData.ClearProjectError();
							}
						}
						result = xmlDocument;
					}
				}
				return result;
			}
		}

		/// <summary>
		/// Imports the file recorded for a tracking reference and returns the document id, or an
		/// empty string on any failure. If the track record already has an IMDocID, that id is
		/// returned without importing. Otherwise the import needs a file path, a client.matter
		/// value containing a dot and a document class. The file is then copied to a temp folder,
		/// profiled and imported, and the new id is recorded against the tracking reference.
		/// </summary>
		public static string StoreFile(string sTrackReference)
		{
			checked
			{
				string result;
				string sTempFolder = "";
				DataSet dataSet = null;
				DataRow dataRow = null;
				try
				{
					// The temp folder is created before anything else. If the call throws,
					// sTempFolder stays empty.
					sTempFolder = IManageHandler.CreateATempFolder();
				}
				catch (Exception ex)
				{
					ProjectData.SetProjectError(ex);
					Exception ex2 = ex;
					ProjectData.ClearProjectError();
				}
				string sIMDocId = "";
				string sIMClass = IManageHandler.DefaultIManageClass;
				string sIMLocation = IManageHandler.DefaultIManageFolder;
				string sFilePath = "";
				string sIMatter = "";
				string sDocument = "";
				string sDocClass = "";
				sIMClass = "";
				sIMLocation = "";
				// With an empty tracking reference nothing is read, so the file path stays empty
				// and the checks below return an empty string.
				if (Operators.CompareString(sTrackReference, "", false) != 0)
				{
					try
					{
						string sStage = "";
						dataSet = null;
						dataRow = null;
						try
						{
							string sSQL = "EXEC [dbo].[ky_NETSPIMGetDocInfo] '%01'";
							sSQL = sSQL.Replace("%01", sTrackReference.Replace("'", "''"));
							dataSet = SharedGlobals.GetDataSet(sSQL);
							// Only the first row is used. An empty result leaves dataRow null and
							// every field empty.
							dataRow = dataSet.Tables[0].Rows[0];
						}
						catch (Exception ex3)
						{
							ProjectData.SetProjectError(ex3);
							Exception ex4 = ex3;
							ProjectData.ClearProjectError();
						}
						try
						{
							if (dataRow != null)
							{
								sStage = "Reading FilePath";
								sFilePath = dataRow["FilePath"].ToString();
								sStage = "Reading IMatter";
								sIMatter = dataRow["IMatter"].ToString();
								sStage = "Reading IMDocID";
								sIMDocId = dataRow["IMDocID"].ToString();
								sStage = "Reading Document";
								sDocument = dataRow["Document"].ToString();
								sStage = "Reading DOCCLASS";
								sDocClass = dataRow["DOCCLASS"].ToString();
								sStage = "Reading IMClass";
								sIMClass = dataRow["IMCLASS"].ToString();
								sStage = "Reading IMLOCATION";
								sIMLocation = dataRow["IMLOCATION"].ToString();
								dataRow = null;
							}
						}
						catch (Exception ex5)
						{
							ProjectData.SetProjectError(ex5);
							Exception ex6 = ex5;
							ProjectData.ClearProjectError();
						}
						try
						{
							if (dataSet != null)
							{
								dataSet.Dispose();
								dataSet = null;
							}
						}
						catch (Exception ex7)
						{
							ProjectData.SetProjectError(ex7);
							Exception ex8 = ex7;
							ProjectData.ClearProjectError();
						}
						bool bFileExists = false;
						if (!string.IsNullOrEmpty(sFilePath))
						{
							try
							{
								// bFileExists stays false for an empty path or when the existence
								// check throws.
								bFileExists = NetworkSecurity.FileExists(sFilePath);
							}
							catch (Exception ex9)
							{
								ProjectData.SetProjectError(ex9);
								Exception ex10 = ex9;
								ProjectData.ClearProjectError();
							}
						}
						// Returns "" when the source file is missing or unreachable and no
						// IMDocID was already recorded.
						if (!bFileExists && string.IsNullOrEmpty(sIMDocId))
						{
							result = "";
							return result;
						}
					}
					catch (Exception ex11)
					{
						ProjectData.SetProjectError(ex11);
						Exception ex12 = ex11;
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
							catch (Exception ex13)
							{
								ProjectData.SetProjectError(ex13);
								ProjectData.ClearProjectError();
							}
							dataSet = null;
						}
						result = "";
						ProjectData.ClearProjectError();
						return result;
					}
				}
				// An existing IMDocID ends the method here, even when the source file is also
				// present.
				if (Operators.CompareString(sIMDocId, "", false) != 0)
				{
					result = sIMDocId;
				}
				else
				{
					if (Operators.CompareString(sFilePath, "", false) == 0)
					{
						result = "";
					}
					else
					{
						if (string.IsNullOrEmpty(sIMatter))
						{
							result = "";
						}
						else
						{
							// Matter values without a dot are rejected, so the client and matter
							// split below always finds a separator.
							if (sIMatter.IndexOf(".") < 0)
							{
								result = string.Empty;
							}
							else
							{
								if (Operators.CompareString(sDocClass, "", false) == 0)
								{
									result = "";
								}
								else
								{
									// A path with no backslash is used in place, without copying
									// to the temp folder.
									if (sFilePath.LastIndexOf("\\") >= 0)
									{
										int nAttempt = 0;
										// Up to 10 attempts, 500 ms apart. nAttempt increments on
										// an exception or a missing copy, so the loop exits either
										// on success or after 10 failures.
										while (nAttempt < 10)
										{
											try
											{
												// Copies with overwrite into the temp folder under
												// the same file name; for example X:\files\a.docx
												// becomes a.docx inside sTempFolder.
												NetworkSecurity.FileCopy(sFilePath, string.Concat(new string[]
												{
													sTempFolder,
													"\\",
													sFilePath.Substring(sFilePath.LastIndexOf("\\") + 1)
												}), true);
												if (NetworkSecurity.FileExists(sTempFolder + "\\" + sFilePath.Substring(sFilePath.LastIndexOf("\\") + 1)))
												{
													break;
												}
											}
											catch (Exception ex14)
											{
												ProjectData.SetProjectError(ex14);
												Exception ex15 = ex14;
												ProjectData.ClearProjectError();
											}
											nAttempt++;
											Thread.Sleep(500);
										}
										// Checked again after the loop because the loop also ends
										// after ten failures. Only a present copy lets the import
										// go ahead.
										if (!NetworkSecurity.FileExists(sTempFolder + "\\" + sFilePath.Substring(sFilePath.LastIndexOf("\\") + 1)))
										{
											result = "";
											return result;
										}
										// From here on sFilePath points at the copy, so the import
										// reads the temp file, not the original.
										sFilePath = sTempFolder + "\\" + sFilePath.Substring(sFilePath.LastIndexOf("\\") + 1);
									}
									// Without a document name, the description is the file name
									// without its folder or last extension; for example
									// C:\tmp\letter.v2.docx gives letter.v2. With no dot in the
									// path, the whole path is kept before the folder is stripped.
									string sDescription = sDocument;
									if (Operators.CompareString(sDescription, "", false) == 0)
									{
										try
										{
											sDescription = sFilePath.Substring(0, sFilePath.LastIndexOf("."));
										}
										catch (Exception ex16)
										{
											ProjectData.SetProjectError(ex16);
											Exception ex17 = ex16;
											sDescription = sFilePath;
											ProjectData.ClearProjectError();
										}
										try
										{
											sDescription = sDescription.Substring(sDescription.LastIndexOf("\\") + 1);
										}
										catch (Exception ex18)
										{
											ProjectData.SetProjectError(ex18);
											Exception ex19 = ex18;
											ProjectData.ClearProjectError();
										}
									}
									// The tracked class is used as-is if it is a known class
									// folder; otherwise the class reference whose KeyhouseClass is
									// empty is used, and failing that "DOC".
									string folderReference = sIMClass;
									bool blFound = false;
									IEnumerator<cIManageClassFolder> enumerator = cIManageClassFolder.ListIManageClassFolders().GetEnumerator();
									try
									{
										while (enumerator.MoveNext())
										{
											cIManageClassFolder current = enumerator.Current;
											if (Operators.CompareString(current.IManageClass, folderReference, false) == 0)
											{
												blFound = true;
												break;
											}
										}
									}
									finally
									{
										enumerator.Dispose();
									}
									if (!blFound)
									{
										IEnumerator<cIManageClassReference> enumerator2 = cIManageClassReference.ListIManageClassReferences().GetEnumerator();
										try
										{
											while (enumerator2.MoveNext())
											{
												cIManageClassReference current2 = enumerator2.Current;
												if (Operators.CompareString(current2.KeyhouseClass, string.Empty, false) == 0)
												{
													// There is no break, so if several references have
													// an empty KeyhouseClass, the last one wins.
													folderReference = current2.IManageClass;
													blFound = true;
												}
											}
										}
										finally
										{
											enumerator2.Dispose();
										}
									}
									if (!blFound)
									{
										folderReference = "DOC";
									}
									// Author and operator are both set to the Windows login name
									// of the running process.
									string sUserName = Environment.UserName;
									string sExtension;
									try
									{
										// Takes the text after the last dot, lower-cased, so
										// Report.PDF gives pdf. With no dot, LastIndexOf returns
										// -1 and Substring(0) returns the whole path lower-cased.
										sExtension = sFilePath.Substring(sFilePath.LastIndexOf(".") + 1).ToLower();
									}
									catch (Exception ex20)
									{
										ProjectData.SetProjectError(ex20);
										Exception ex21 = ex20;
										sExtension = "";
										ProjectData.ClearProjectError();
									}
									string sProfileType = "";
									// Extensions missing from SetProfileType give an empty profile
									// type.
									sProfileType = Conversions.ToString(IManageHandler.SetProfileType(sExtension));
									string sMatterId;
									try
									{
										// Split at the last dot here, unlike ListIMDocs, which
										// splits at the first. For example, 1234.0001.A gives
										// client 1234.0001 and matter A.
										sMatterId = sIMatter.Substring(sIMatter.LastIndexOf(".") + 1);
									}
									catch (Exception ex22)
									{
										ProjectData.SetProjectError(ex22);
										Exception ex23 = ex22;
										sMatterId = "";
										ProjectData.ClearProjectError();
									}
									string sClientId;
									try
									{
										sClientId = sIMatter.Substring(0, sIMatter.LastIndexOf("."));
									}
									catch (Exception ex24)
									{
										ProjectData.SetProjectError(ex24);
										Exception ex25 = ex24;
										sClientId = sIMatter;
										ProjectData.ClearProjectError();
									}
									WorksiteAdapter worksiteAdapter = null;
									try
									{
										worksiteAdapter = new WorksiteAdapter();
									}
									catch (Exception ex26)
									{
										ProjectData.SetProjectError(ex26);
										ProjectData.ClearProjectError();
									}
									if (worksiteAdapter == null)
									{
										result = "";
									}
									else
									{
										try
										{
											// Uses the same credential choice as ListIMDocs: the
											// server address alone when no user name is loaded.
											if (string.IsNullOrEmpty(IManageHandler.IManageUser))
											{
												worksiteAdapter.Connect(IManageHandler.IManageServer);
											}
											else
											{
												worksiteAdapter.Connect(IManageHandler.IManageServer, IManageHandler.IManageUser, IManageHandler.IManagePassword);
											}
										}
										catch (Exception ex27)
										{
											ProjectData.SetProjectError(ex27);
											Exception ex28 = ex27;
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
										catch (Exception ex29)
										{
											ProjectData.SetProjectError(ex29);
											Exception ex30 = ex29;
											worksiteAdapter.Disconnect();
											worksiteAdapter = null;
											result = "";
											ProjectData.ClearProjectError();
											return result;
										}
										if (profileDataItems == null)
										{
											worksiteAdapter.Disconnect();
											worksiteAdapter = null;
											result = "";
										}
										else
										{
											// The profile carries the type from the extension, the
											// class from the folder lookup, and author and
											// operator from the login. The next block adds the
											// description and the client and matter as the first
											// two custom attributes.
											try
											{
												profileDataItems.Add(ProfileAttribute.TypeId, sProfileType);
												profileDataItems.Add(ProfileAttribute.ClassId, folderReference);
												profileDataItems.Add(ProfileAttribute.Author, sUserName);
												profileDataItems.Add(ProfileAttribute.Operator, sUserName);
											}
											catch (Exception ex31)
											{
												ProjectData.SetProjectError(ex31);
												Exception ex32 = ex31;
												profileDataItems = null;
												worksiteAdapter.Disconnect();
												worksiteAdapter = null;
												result = "";
												ProjectData.ClearProjectError();
												return result;
											}
											try
											{
												profileDataItems.Add(ProfileAttribute.Description, sDescription);
												profileDataItems.Add(ProfileAttribute.CustomAttribute1, sClientId);
												profileDataItems.Add(ProfileAttribute.CustomAttribute2, sMatterId);
											}
											catch (Exception ex33)
											{
												ProjectData.SetProjectError(ex33);
												Exception ex34 = ex33;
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
											catch (Exception ex35)
											{
												ProjectData.SetProjectError(ex35);
												Exception ex36 = ex35;
												profileDataItems = null;
												worksiteAdapter.Disconnect();
												worksiteAdapter = null;
												result = "";
												ProjectData.ClearProjectError();
												return result;
											}
											if (importDocumentInput == null)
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
													// The destination folder is the IMLOCATION read from
													// the track record and is passed as it is, even when
													// empty.
													importDocumentInput.DatabaseName = IManageHandler.IManageDatabase;
													importDocumentInput.FilePath = sFilePath;
													importDocumentInput.ProfileAttributes = profileDataItems;
													importDocumentInput.DestinationFolderPath = sIMLocation;
												}
												catch (Exception ex37)
												{
													ProjectData.SetProjectError(ex37);
													Exception ex38 = ex37;
													importDocumentInput = null;
													profileDataItems = null;
													worksiteAdapter.Disconnect();
													worksiteAdapter = null;
													result = "";
													ProjectData.ClearProjectError();
													return result;
												}
												string sImportResult = "";
												try
												{
													sImportResult = worksiteAdapter.ImportDocument(importDocumentInput);
												}
												catch (Exception ex39)
												{
													ProjectData.SetProjectError(ex39);
													Exception ex40 = ex39;
													ProjectData.ClearProjectError();
												}
												// An empty id from the first import, including one
												// lost to an exception, triggers a second attempt
												// with the file-save dialog enabled and a zero
												// window handle.
												if (Operators.CompareString(sImportResult, "", false) == 0)
												{
													importDocumentInput.ShowFileSaveDialog = true;
													importDocumentInput.WindowHandle = 0;
													try
													{
														sImportResult = worksiteAdapter.ImportDocument(importDocumentInput);
													}
													catch (Exception ex41)
													{
														ProjectData.SetProjectError(ex41);
														Exception ex42 = ex41;
														sImportResult = "Import failed." + ex42.ToString() + ": " + ex42.Message;
														importDocumentInput = null;
														profileDataItems = null;
														worksiteAdapter.Disconnect();
														worksiteAdapter = null;
														result = "";
														ProjectData.ClearProjectError();
														return result;
													}
												}
												// The adapter is disconnected on both the success
												// path and the empty-result path before the id is
												// checked.
												importDocumentInput = null;
												profileDataItems = null;
												worksiteAdapter.Disconnect();
												worksiteAdapter = null;
												if (Operators.CompareString(sImportResult, "", false) == 0)
												{
													result = "";
												}
												else
												{
													// Records the new id against the tracking reference,
													// with both values quote-doubled. This call has no
													// surrounding try, so anything it throws reaches the
													// caller.
													if (Operators.CompareString(sTrackReference, "", false) != 0)
													{
														string sSQL = "EXEC [dbo].[ky_NETSPStoreIMTrackRef] '%01', '%02'";
														sSQL = sSQL.Replace("%01", sTrackReference.Replace("'", "''"));
														sSQL = sSQL.Replace("%02", sImportResult.Replace("'", "''"));
														SharedGlobals.ExecuteQueryStayConnected(sSQL);
													}
													result = sImportResult;
												}
											}
										}
									}
								}
							}
						}
					}
				}
				return result;
			}
		}

		/// <summary>
		/// Maps a lower-case extension without its dot to a profile type code. Matching is
		/// case-sensitive, so callers lower-case first, and any unlisted extension returns an empty
		/// string boxed as object. For example, docx gives WORDX, and rtf shares WORD with doc.
		/// </summary>
		private static object SetProfileType(string sExtension)
		{
			string sProfileType = "";
			switch (sExtension)
			{
				case "doc":
				case "rtf":
					sProfileType = "WORD";
					break;
				case "docx":
					sProfileType = "WORDX";
					break;
				case "dot":
				case "dotx":
					sProfileType = "WORDXT";
					break;
				case "txt":
					sProfileType = "ANSI";
					break;
				case "pdf":
					sProfileType = "ACROBAT";
					break;
				case "gif":
					sProfileType = "GIF";
					break;
				case "xls":
				case "csv":
					sProfileType = "EXCEL";
					break;
				case "xlsx":
					sProfileType = "EXCELX";
					break;
				case "html":
				case "htm":
					sProfileType = "HTML";
					break;
				case "ppt":
					sProfileType = "PPT";
					break;
				case "pptx":
					sProfileType = "PPTX";
					break;
				case "jpg":
				case "jpeg":
					sProfileType = "JPEG";
					break;
				case "pub":
					sProfileType = "PUB";
					break;
				case "vsd":
					sProfileType = "VISIO";
					break;
				case "tif":
				case "tiff":
					sProfileType = "TIFF";
					break;
				case "bmp":
					sProfileType = "BMP";
					break;
				case "xml":
					sProfileType = "XML";
					break;
				case "wmf":
					sProfileType = "WMF";
					break;
				case "msg":
					sProfileType = "MIME";
					break;
				case "png":
					sProfileType = "PNG";
					break;
			}
			return sProfileType;
		}

		/// <summary>
		/// Builds a working folder under the system temp path as IMHandlerWrk\yyyyMMdd\HHmmss,
		/// first deleting every day folder other than today's. Two calls within the same second
		/// share one folder. Any failure after the IMHandlerWrk root exists falls back to returning
		/// the bare temp path, while a failure creating the root itself reaches the caller.
		/// </summary>
		private static string CreateATempFolder()
		{
			string sFolder = "";
			string sDay = DateAndTime.Today.ToString("yyyyMMdd");
			string sTime = DateAndTime.Now.ToString("HHmmss");
			if (!NetworkSecurity.DirectoryExists(Path.GetTempPath() + "IMHandlerWrk"))
			{
				NetworkSecurity.DirectoryCreate(Path.GetTempPath() + "IMHandlerWrk");
			}
			try
			{
				checked
				{
					if (NetworkSecurity.DirectoryGetDirectories(Path.GetTempPath() + "IMHandlerWrk").Length > 0)
					{
						string[] asSubFolders = NetworkSecurity.DirectoryGetDirectories(Path.GetTempPath() + "IMHandlerWrk");
						for (int i = 0; i < asSubFolders.Length; i++)
						{
							string sSubFolder = asSubFolders[i];
							// The folder name is the part after the last backslash. Any name other
							// than today's, including names that are not dates, is removed with
							// its contents.
							string sSubFolderName = sSubFolder.Substring(sSubFolder.LastIndexOf("\\") + 1);
							if (Operators.CompareString(sSubFolderName, sDay, false) != 0)
							{
								// Deletion errors are ignored for each folder, so the remaining
								// folders are still processed.
								try
								{
									if (NetworkSecurity.DirectoryExists(sSubFolder))
									{
										NetworkSecurity.DirectoryDelete(sSubFolder, true);
									}
								}
								catch (Exception ex)
								{
									ProjectData.SetProjectError(ex);
									ProjectData.ClearProjectError();
								}
							}
						}
					}
					if (!NetworkSecurity.DirectoryExists(Path.GetTempPath() + "IMHandlerWrk\\" + sDay))
					{
						NetworkSecurity.DirectoryCreate(Path.GetTempPath() + "IMHandlerWrk\\" + sDay);
					}
					if (!NetworkSecurity.DirectoryExists(string.Concat(new string[]
					{
						Path.GetTempPath(),
						"IMHandlerWrk\\",
						sDay,
						"\\",
						sTime
					})))
					{
						NetworkSecurity.DirectoryCreate(string.Concat(new string[]
						{
							Path.GetTempPath(),
							"IMHandlerWrk\\",
							sDay,
							"\\",
							sTime
						}));
					}
					sFolder = string.Concat(new string[]
					{
						Path.GetTempPath(),
						"IMHandlerWrk\\",
						sDay,
						"\\",
						sTime
					});
				}
			}
			catch (Exception ex2)
			{
				ProjectData.SetProjectError(ex2);
				Exception ex3 = ex2;
				ProjectData.ClearProjectError();
			}
			// sFolder is assigned only at the end of the try, so any exception above leaves it
			// empty and the plain temp path is returned.
			if (Operators.CompareString(sFolder, "", false) == 0)
			{
				sFolder = Path.GetTempPath();
			}
			return sFolder;
		}
	}
}
