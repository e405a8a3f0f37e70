/*
 * Cleans up documents a handler checked out to this machine, and wraps Windows logon impersonation
 * for secured document folders. ReviewCheckouts reads the handler's checkouts from the database
 * through a KHData object. For each checkout whose local copy exists on this host and is not open,
 * it undoes the checkout, saves a new version if the copy was written after the recorded time, and
 * deletes the copy and its folder. It then sweeps the local folders named Local*, impersonating
 * the client-documents account when that security is on, and removes each folder whose files are
 * all free. ImpersonationClass holds the impersonation from StartImpersonation until Dispose
 * undoes it.
 */
using System;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.Data;
using System.IO;
using System.Collections;
namespace GarlaZo
{
	public partial class NetworkSecurity
	{
		public delegate void StartStopwatchEventHandler();
		/// <summary>
		/// The ref parameters let a handler pass a value back to the code that raises the event,
		/// such as a millisecond count or a response code.
		/// </summary>
		public delegate void GetStopwatchMillisecondsEventHandler(ref int nMilliSeconds);
		public delegate void GetDocumentTextEventHandler(string sFile, ref string sDocumentText);
		public delegate void NavigateToOpenDocumentEventHandler(string sFile, object oOwnerWindow);
		public delegate void DocumentAlreadyCheckedOutEventHandler(object oOwner, string sPath, string sHandler, DateTime dCheckedOutAt, ref int nResponse);
		public delegate void LogDebugErrorEventHandler(Exception ex, string sProcedure, string sCurrentAction);
		public delegate void SetBusyEventHandler();
		public delegate void LogHandledErrorEventHandler(Exception ex);
		public delegate void CannotCheckoutDocumentCreateFolderEventHandler(object oOwner, string sLocalPath, string sException, ref int nResponse);
		public delegate void CannotCheckoutDocumentLocalCopyFailEventHandler(object oOwner, string sLocalPath, string sException, ref int nResponse);
		public static void ReviewCheckouts(string sCurrentHandler)
		{
			// Nothing is reviewed without a local working folder or when no folder security is in
			// use.
			if (string.IsNullOrEmpty(LocalPath))
				return;
			if (UseAnyFolderSecurity() == false)
				return;
			// The handler parameter is a VarChar of length 10, the single argument to the
			// checked-out-files stored procedure.
			System.Data.OleDb.OleDbParameter[] MyParameters = new[] { new System.Data.OleDb.OleDbParameter("Handler", System.Data.OleDb.OleDbType.VarChar, 10) };
			MyParameters[0].Value = sCurrentHandler;
			GalvoNix.KHData GalvoNix = default(GalvoNix.KHData);
			DataSet dsTrackerCheckouts = default(DataSet);
			try
			{
				if (GalvoNix == null)
				{
					try
					{
						GalvoNix = GetKHD();
					}
					catch (Exception ex)
					{
					}
				}
				// If the connection could not be obtained, or the query throws, the dataset stays
				// null and the database part is skipped, but the local folder sweep below still
				// runs.
				if (GalvoNix != null)
					dsTrackerCheckouts = GalvoNix.FillDataSet("[dbo].[ky_NETSPGetCheckedOutFiles]", MyParameters, true);
			}
			catch (Exception ex)
			{
			}
			if (dsTrackerCheckouts != null)
			{
				if (dsTrackerCheckouts.Tables != null)
					if (dsTrackerCheckouts.Tables.Count > 0)
						if (dsTrackerCheckouts.Tables[0].Rows != null)
							if (dsTrackerCheckouts.Tables[0].Rows.Count > 0)
							{
								// Only rows whose handler and host both match this call and this
								// machine are processed, so checkouts made on other computers are
								// left alone.
								string sLocalHost = Environment.MachineName;
								IEnumerator TrackerCheckoutsEnumerator = null;
								try
								{
									TrackerCheckoutsEnumerator = dsTrackerCheckouts.Tables[0].Rows.GetEnumerator();
									while (TrackerCheckoutsEnumerator.MoveNext())
									{
										DataRow TrackerCheckoutRow = (DataRow)TrackerCheckoutsEnumerator.Current;
										// Passing false to ConditionalCompareObjectEqual selects
										// binary comparison, so the handler and host names must
										// match case exactly.
										if (Operators.ConditionalCompareObjectEqual(TrackerCheckoutRow["Handler"], sCurrentHandler, false))
											if (Operators.ConditionalCompareObjectEqual(TrackerCheckoutRow["LocalHost"], sLocalHost, false))
												if (FileExists(Conversions.ToString(TrackerCheckoutRow["LocalPath"])))
													if (FileIsInUse(Conversions.ToString(TrackerCheckoutRow["LocalPath"])) == false)
													{
														// The checkout is undone before any version is
														// saved, and it is undone whether or not the save
														// later succeeds.
														UndoCheckoutByTrackReference(Conversions.ToInteger(TrackerCheckoutRow["TrackReference"]), sCurrentHandler);
														// A new version is saved only if the file was
														// written more than two seconds after the recorded
														// time. For example, a recorded 10:00:00 against a
														// file time of 10:00:05 gives 5 and saves a version,
														// while 10:00:02 gives 2 and does not.
														if (DateAndTime.DateDiff(DateInterval.Second, Conversions.ToDate(TrackerCheckoutRow["LastWriteTime"]), FileGetLastWriteTime(Conversions.ToString(TrackerCheckoutRow["LocalPath"])), FirstDayOfWeek.Sunday, FirstWeekOfYear.Jan1) > 2.0)
														{
															try
															{
																FileSaveNewVersion(Conversions.ToInteger(TrackerCheckoutRow["TrackReference"]), Conversions.ToString(TrackerCheckoutRow["FilePath"]), Conversions.ToString(TrackerCheckoutRow["LocalPath"]), sCurrentHandler, "Modified");
															}
															catch (Exception ex)
															{
																// If the save fails, the rest of this row is
																// skipped, so the local copy and its folder are not
																// deleted.
																continue;
															}
														}
														try
														{
															DeleteFileHardForCDUser(Conversions.ToString(TrackerCheckoutRow["LocalPath"]));
														}
														catch (Exception ex)
														{
														}
														try
														{
															// The whole folder holding the local copy is then
															// removed recursively, and any failure is ignored.
															DirectoryDeleteForCDUser(System.IO.Path.GetDirectoryName(Conversions.ToString(TrackerCheckoutRow["LocalPath"])), true);
														}
														catch (Exception ex)
														{
														}
													}
									}
								}
								finally
								{
									// The enumerator is disposed in finally, so this runs even if
									// processing a row throws.
									if (TrackerCheckoutsEnumerator is IDisposable)
										((IDisposable)TrackerCheckoutsEnumerator).Dispose();
								}
							}
				// Disposal and the later close both swallow errors, so cleanup never stops the
				// local sweep that follows.
				try
				{
					dsTrackerCheckouts.Dispose();
				}
				catch (Exception ex)
				{
				}
				dsTrackerCheckouts = null;
			}
			if (GalvoNix != null)
			{
				try
				{
					GalvoNix.CloseConnection();
				}
				catch (Exception ex)
				{
				}
				try
				{
					GalvoNix.Dispose();
				}
				catch (Exception ex)
				{
				}
				GalvoNix = null;
			}
			ImpersonationClass MyImpersonationUser = null;
			if (UseClientDocumentFolderSecurity)
			{
				// The three-argument StartImpersonation below logs on with the given credentials
				// whether or not the path check set MustImpersonate. If logon fails, the sweep
				// runs under the current user.
				MyImpersonationUser = new ImpersonationClass("");
				try
				{
					MyImpersonationUser.StartImpersonation(ClientDocumentsSecurityUser, ClientDocumentsSecurityDomain, ClientDocumentsSecurityPassword);
				}
				catch (Exception ex)
				{
				}
			}
			string[] DirectoriesArray = null;
			try
			{
				// Finds folders whose names start with "Local" at any depth under LocalPath. An
				// error leaves an empty list, so nothing is swept.
				DirectoriesArray = DirectoryGetDirectories(LocalPath, "Local*", System.IO.SearchOption.AllDirectories);
			}
			catch (Exception ex)
			{
				DirectoriesArray = new string[] { };
			}
			foreach (string Directory in DirectoriesArray)
			{
				string[] FilesArray = null;
				try
				{
					FilesArray = DirectoryGetFiles(Directory);
				}
				catch (Exception ex)
				{
					FilesArray = new string[] { };
				}
				// The flag starts true and is set false when any file in the folder is in use. The
				// folder is deleted only if the flag stays true.
				bool boolLocalDirectoryInUse = true;
				foreach (string File in FilesArray)
				{
					try
					{
						// Attributes are reset to Normal first so that read-only files can be
						// deleted. Files that are open get ReadOnly set back on them.
						FileSetAttributes(File, System.IO.FileAttributes.Normal);
					}
					catch (Exception ex)
					{
					}
					if (FileIsInUse(File))
					{
						try
						{
							FileSetAttributes(File, System.IO.FileAttributes.ReadOnly);
						}
						catch (Exception ex)
						{
						}
						boolLocalDirectoryInUse = false;
					}
				}
				if (boolLocalDirectoryInUse)
				{
					try
					{
						foreach (string File in FilesArray)
							DeleteFileHard(File);
						// As with the steps above, a failure here is swallowed so that
						// impersonation is still disposed.
						DirectoryDelete(Directory, true);
					}
					catch (Exception ex)
					{
					}
				}
			}
			// Disposing ends the impersonation started above. Every earlier step swallows its
			// errors, so this line is reached.
			if (MyImpersonationUser != null)
			{
				try
				{
					MyImpersonationUser.Dispose();
				}
				catch (Exception ex)
				{
				}
				MyImpersonationUser = null;
			}
		}
		private static void LogError(Exception ex, string sErrorMessage = "")
		{
			// Error logging never throws. If no connection is available, the exception is silently
			// dropped.
			GalvoNix.KHData GalvoNix = default(GalvoNix.KHData);
			try
			{
				GalvoNix = GetKHD();
			}
			catch (Exception ex1)
			{
			}
			if (GalvoNix != null)
			{
				string sErrorAssembly = string.Empty;
				try
				{
					// If GetCallingAssembly throws, the executing assembly's name is used instead.
					// If both fail, an empty string is logged.
					sErrorAssembly = System.Reflection.Assembly.GetCallingAssembly().GetName().Name;
				}
				catch (Exception exx)
				{
					try
					{
						sErrorAssembly = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
					}
					catch (Exception ex2)
					{
					}
				}
				string sErrorVersion = string.Empty;
				try
				{
					sErrorVersion = System.Reflection.Assembly.GetCallingAssembly().GetName().Version.ToString();
				}
				catch (Exception exx)
				{
					try
					{
						sErrorVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
					}
					catch (Exception ex2)
					{
					}
				}
				try
				{
					// The message, assembly name and version go with the exception to the KHData
					// logger. The object is disposed afterward, whether or not logging worked.
					GalvoNix.LogError(ex, sErrorMessage, sErrorAssembly, sErrorVersion);
				}
				catch (Exception ex1)
				{
				}
				try
				{
					GalvoNix.Dispose();
				}
				catch (Exception ex1)
				{
				}
				GalvoNix = null;
			}
		}
	}
	/// <summary>
	/// Holds the WindowsIdentity and impersonation context from a successful StartImpersonation
	/// until ClearImpersonation or Dispose undoes them. The constructor only chooses credentials
	/// from the path.
	/// </summary>
	internal class ImpersonationClass : IDisposable
	{
		private System.Security.Principal.WindowsIdentity ImpersonatedIdentity;
		private System.Security.Principal.WindowsImpersonationContext MyImpersonation;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool _MustImpersonate;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string _ImpersonationUser;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string _ImpersonationDomain;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string _ImpersonationPassword;
		public bool MustImpersonate
		{
			get { return _MustImpersonate; }
			set { _MustImpersonate = value; }
		}
		private string ImpersonationUser
		{
			get { return _ImpersonationUser; }
			set { _ImpersonationUser = value; }
		}
		private string ImpersonationDomain
		{
			get { return _ImpersonationDomain; }
			set { _ImpersonationDomain = value; }
		}
		private string ImpersonationPassword
		{
			get { return _ImpersonationPassword; }
			set { _ImpersonationPassword = value; }
		}
		/// <summary>
		/// True from a call to StartImpersonation that set up a context until ClearImpersonation
		/// releases it.
		/// </summary>
		public bool IsImpersonated
		{
			get
			{
				if (MyImpersonation != null)
					return true;
				return false;
			}
		}
		/// <summary>
		/// This overload uses the credentials chosen by CheckIfMustImpersonate and does nothing
		/// unless that check set MustImpersonate.
		/// </summary>
		public void StartImpersonation()
		{
			if (MustImpersonate == false)
				return;
			bool boolSuccess = false;
			try
			{
				IntPtr tokenHandle = new IntPtr(0);
				bool returnValue;
				string sUser = ImpersonationUser;
				string sDomain = ImpersonationDomain;
				string sPassword = ImpersonationPassword;
				// Per the Win32 API, 2 is the interactive logon type and 0 the default provider.
				// The strings are marshalled as VB by-ref strings, and the values written back are
				// stored in the fields again.
				returnValue = LogonUser(ref sUser, ref sDomain, ref sPassword, 2, 0, ref tokenHandle);
				ImpersonationPassword = sPassword;
				ImpersonationDomain = sDomain;
				ImpersonationUser = sUser;
				// Impersonation begins whenever a token came back. It is kept only if LogonUser
				// also returned true; otherwise ClearImpersonation undoes it below.
				if (tokenHandle != IntPtr.Zero)
				{
					ImpersonatedIdentity = new System.Security.Principal.WindowsIdentity(tokenHandle);
					CloseHandle(tokenHandle);
					MyImpersonation = ImpersonatedIdentity.Impersonate();
					if (returnValue)
						boolSuccess = true;
				}
			}
			catch (Exception ex)
			{
			}
			if (boolSuccess == false)
				ClearImpersonation();
		}
		[System.Runtime.InteropServices.DllImport("advapi32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
		private static extern bool LogonUser([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VBByRefStr)] ref string lpszUsername, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VBByRefStr)] ref string lpszDomain, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VBByRefStr)] ref string lpszPassword, int dwLogonType, int dwLogonProvider, ref IntPtr phToken);
		[System.Runtime.InteropServices.DllImport("kernel32.dll", SetLastError = true)]
		private static extern bool CloseHandle(IntPtr hObject);
		/// <summary>
		/// This overload stores the given credentials and logs on whatever MustImpersonate says.
		/// The success rule is the same as in the other overload.
		/// </summary>
		public void StartImpersonation(string sImpersonationUser, string sImpersonationDomain, string sImpersonationPassword)
		{
			bool boolSuccess = false;
			this.ImpersonationUser = sImpersonationUser;
			this.ImpersonationDomain = sImpersonationDomain;
			this.ImpersonationPassword = sImpersonationPassword;

			try
			{
				IntPtr tokenHandle = new IntPtr(0);
				bool returnValue;
				string sUser = this.ImpersonationUser;
				string sDomain = this.ImpersonationDomain;
				string sPassword = this.ImpersonationPassword;
				returnValue = LogonUser(ref sUser, ref sDomain, ref sPassword, 2, 0, ref tokenHandle);
				this.ImpersonationPassword = sPassword;
				this.ImpersonationDomain = sDomain;
				this.ImpersonationUser = sUser;
				if (tokenHandle != IntPtr.Zero)
				{
					ImpersonatedIdentity = new System.Security.Principal.WindowsIdentity(tokenHandle);
					CloseHandle(tokenHandle);
					MyImpersonation = ImpersonatedIdentity.Impersonate();
					if (returnValue)
						boolSuccess = true;
				}
			}
			catch (Exception ex)
			{
			}
			if (boolSuccess == false)
				ClearImpersonation();
		}
		/// <summary>
		/// The client-documents folder is checked before the precedents folder, so a path matching
		/// both uses the client-documents account. A path matching neither leaves MustImpersonate
		/// false.
		/// </summary>
		private void CheckIfMustImpersonate(string sPath)
		{
			if (NetworkSecurity.UseAnyFolderSecurity() == false)
				return;
			if (NetworkSecurity.UseClientDocumentFolderSecurity)
				if (NetworkSecurity.CheckPath(NetworkSecurity.SCWPFolder, sPath))
				{
					MustImpersonate = true;
					ImpersonationUser = NetworkSecurity.ClientDocumentsSecurityUser;
					ImpersonationDomain = NetworkSecurity.ClientDocumentsSecurityDomain;
					ImpersonationPassword = NetworkSecurity.ClientDocumentsSecurityPassword;
					return;
				}
			if (NetworkSecurity.UsePrecedentsFolderSecurity)
				if (NetworkSecurity.CheckPath(NetworkSecurity.PrecedentsFolder, sPath))
				{
					MustImpersonate = true;
					ImpersonationUser = NetworkSecurity.PrecedentsSecurityUser;
					ImpersonationDomain = NetworkSecurity.PrecedentsSecurityDomain;
					ImpersonationPassword = NetworkSecurity.PrecedentsSecurityPassword;
					return;
				}
		}
		/// <summary>
		/// Undo comes before Dispose so the thread goes back to its own identity before the context
		/// is released. Each step swallows errors, and both fields end up null.
		/// </summary>
		private void ClearImpersonation()
		{
			if (MyImpersonation != null)
			{
				try
				{
					MyImpersonation.Undo();
				}
				catch (Exception ex)
				{
				}
				try
				{
					MyImpersonation.Dispose();
				}
				catch (Exception ex)
				{
				}
				MyImpersonation = null;
			}
			if (ImpersonatedIdentity != null)
			{
				try
				{
					ImpersonatedIdentity.Dispose();
				}
				catch (Exception ex)
				{
				}
				ImpersonatedIdentity = null;
			}
		}
		/// <summary>
		/// Dispose(bool) sets this true even when disposing is false, so later calls do nothing and
		/// ClearImpersonation runs at most once.
		/// </summary>
		private bool disposedValue = false;
		// To detect redundant calls

		protected virtual void Dispose(bool disposing)
		{
			if (!this.disposedValue)
			{
				if (disposing)
				{
					ClearImpersonation();
				}
			}
			this.disposedValue = true;
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		#region  Constructors 

		/// <summary>
		/// The fields are reset before CheckIfMustImpersonate runs, so credentials stay empty and
		/// MustImpersonate stays false unless the path matches a secured folder.
		/// </summary>
		public ImpersonationClass(string sPath)
		{
			ImpersonatedIdentity = null;
			MyImpersonation = null;
			MustImpersonate = false;
			ImpersonationUser = "";
			ImpersonationDomain = "";
			ImpersonationPassword = "";

			CheckIfMustImpersonate(sPath);
		}
		#endregion

	}
}
