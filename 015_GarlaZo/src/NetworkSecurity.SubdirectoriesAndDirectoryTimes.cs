/*
 * Wraps System.IO.Directory calls so that each one runs while an ImpersonationClass built from the
 * path is active: listing subfolders, and reading or setting a folder's creation, last-access and
 * last-write times. Every method follows the same sequence. It constructs ImpersonationClass with
 * the path, calls StartImpersonation, and then either rejects a null or empty path or makes its
 * single Directory call inside a try. Any exception is held in exRet rather than thrown at once,
 * so objIC.Dispose runs first, with its own failures ignored, and the held exception is thrown
 * afterwards. Only the null or empty path case is passed to LogError; errors from the Directory
 * call itself are rethrown without being logged here.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Microsoft.VisualBasic;


namespace GarlaZo
{
	public partial class NetworkSecurity
	{

		#region Directory Methods


		/// <summary>
		/// Returns the full paths of the immediate subfolders of sPath. ImpersonationClass is
		/// constructed and started before the path is checked, so it also receives a null or empty
		/// path.
		/// </summary>
		public static string[] DirectoryGetDirectories(string sPath)
		{
			// Holds the pending exception so that disposal of objIC can happen before it
			// propagates; null means success.
			Exception exRet = null;
			ImpersonationClass objIC = new ImpersonationClass(sPath);
			objIC.StartImpersonation();
			string[] sRet = null;
			if (string.IsNullOrEmpty(sPath))
			{
				try
				{
					Exception exTemp = new Exception("No path specified");
					// A failure inside LogError is swallowed so that a logging problem cannot
					// replace the "No path specified" exception.
					try
					{
						LogError(exTemp, string.Empty);
					}
					catch (Exception exIgnore)
					{
					}
					exRet = exTemp;
				}
				catch (Exception ex)
				{
				}
				// Dispose is called before the throw so objIC is released on the rejection path
				// too. Any error from Dispose is ignored so it cannot hide exRet.
				if (objIC is object)
				{
					try
					{
						objIC.Dispose();
					}
					catch (Exception ex)
					{
					}
					objIC = null;
				}
				if (exRet is object)
					throw exRet;
				return null;
			}
			else
			{
				sRet = new string[] { };
				try
				{
					// Runs while the impersonation started above is still active, because Dispose
					// only happens after this try.
					sRet = Directory.GetDirectories(sPath);
				}
				catch (Exception ex)
				{
					// The exception is stored rather than thrown so that the disposal block below
					// always runs first.
					exRet = ex;
				}
				if (objIC is object)
				{
					try
					{
						objIC.Dispose();
					}
					catch (Exception ex)
					{
					}
					objIC = null;
				}
				// The captured exception object is thrown as is, so callers see the original type
				// raised by Directory.GetDirectories.
				if (exRet is object)
					throw exRet;
				return sRet;
			}
		}




		/// <summary>
		/// Same flow as the single-argument overload, but searchPattern is passed through
		/// unchanged. For example, "log*" returns only child folders whose names start with "log".
		/// </summary>
		public static string[] DirectoryGetDirectories(string sPath, string searchPattern)
		{
			Exception exRet = null;
			ImpersonationClass objIC = new ImpersonationClass(sPath);
			objIC.StartImpersonation();
			string[] sRet = null;
			// Only sPath is validated here. A null or invalid searchPattern reaches
			// Directory.GetDirectories, and whatever it throws is captured and rethrown after
			// disposal.
			if (string.IsNullOrEmpty(sPath))
			{
				try
				{
					Exception exTemp = new Exception("No path specified");
					try
					{
						LogError(exTemp, string.Empty);
					}
					catch (Exception exIgnore)
					{
					}
					exRet = exTemp;
				}
				catch (Exception ex)
				{
				}
				if (objIC is object)
				{
					try
					{
						objIC.Dispose();
					}
					catch (Exception ex)
					{
					}
					objIC = null;
				}
				if (exRet is object)
					throw exRet;
				return null;
			}
			else
			{
				sRet = new string[] { };
				try
				{
					sRet = Directory.GetDirectories(sPath, searchPattern);
				}
				catch (Exception ex)
				{
					exRet = ex;
				}
				if (objIC is object)
				{
					try
					{
						objIC.Dispose();
					}
					catch (Exception ex)
					{
					}
					objIC = null;
				}
				if (exRet is object)
					throw exRet;
				return sRet;
			}
		}

		/// <summary>
		/// Unlike the other overloads, this one asks DirectoryExists first. For a missing folder it
		/// returns an empty array instead of throwing. With SearchOption.AllDirectories the result
		/// includes every nested folder, not just the top level.
		/// </summary>
		public static string[] DirectoryGetDirectories(string sPath, string searchPattern, SearchOption searchOption)
		{
			Exception exRet = null;
			ImpersonationClass objIC = new ImpersonationClass(sPath);
			objIC.StartImpersonation();
			string[] sRet = null;
			if (string.IsNullOrEmpty(sPath))
			{
				try
				{
					Exception exTemp = new Exception("No path specified");
					try
					{
						LogError(exTemp, string.Empty);
					}
					catch (Exception exIgnore)
					{
					}
					exRet = exTemp;
				}
				catch (Exception ex)
				{
				}
				if (objIC is object)
				{
					try
					{
						objIC.Dispose();
					}
					catch (Exception ex)
					{
					}
					objIC = null;
				}
				if (exRet is object)
					throw exRet;
				return null;
			}
			else
			{
				// This empty array is the value returned when DirectoryExists reports false, so
				// callers get zero entries rather than null.
				sRet = new string[] { };
				try
				{
					// DirectoryExists is called while impersonation is active, so the existence
					// check and the listing run under the same context.
					if (DirectoryExists(sPath))
						sRet = Directory.GetDirectories(sPath, searchPattern, searchOption);
				}
				catch (Exception ex)
				{
					exRet = ex;
				}
				if (objIC is object)
				{
					try
					{
						objIC.Dispose();
					}
					catch (Exception ex)
					{
					}
					objIC = null;
				}
				if (exRet is object)
					throw exRet;
				return sRet;
			}
		}


		/// <summary>
		/// Returns the folders from Directory.EnumerateDirectories, read in full while impersonating.
		/// A null or empty path is logged and thrown. Other errors raised by the call are rethrown
		/// after objIC is disposed.
		/// </summary>
		public static IEnumerable<string> DirectoryEnumerateDirectories(string sPath)
		{
			// Same pending-exception pattern as the array-returning overloads.
			Exception exRet = null;
			var objIC = new ImpersonationClass(sPath);
			objIC.StartImpersonation();
			IEnumerable<string> sRet = null;
			if (string.IsNullOrEmpty(sPath))
			{
				try
				{
					var exTemp = new Exception("No path specified");
					try
					{
						LogError(exTemp, string.Empty);
					}
					catch (Exception exIgnore)
					{
					}
					exRet = exTemp;
				}
				catch (Exception ex)
				{
				}
				if (objIC is object)
				{
					try
					{
						objIC.Dispose();
					}
					catch (Exception ex)
					{
					}
					objIC = null;
				}
				if (exRet is object)
				{
					throw exRet;
				}

				return null;
			}
			else
			{
				try
				{
					// Directory.EnumerateDirectories is lazy. Copying it into a List forces the
					// whole walk, and any error from it, to happen here, before objIC is disposed.
					// Returning the enumerable directly would defer the walk to the caller, after
					// disposal.
					sRet = new List<string>(Directory.EnumerateDirectories(sPath));
				}
				catch (Exception ex)
				{
					exRet = ex;
				}
				if (objIC is object)
				{
					try
					{
						objIC.Dispose();
					}
					catch (Exception ex)
					{
					}
					objIC = null;
				}
				if (exRet is object)
				{
					throw exRet;
				}

				return sRet;
			}
		}




		/// <summary>
		/// Pattern-filtered form of the enumeration; the results are still read in full before
		/// returning.
		/// </summary>
		public static IEnumerable<string> DirectoryEnumerateDirectories(string sPath, string searchPattern)
		{
			Exception exRet = null;
			ImpersonationClass objIC = new ImpersonationClass(sPath);
			objIC.StartImpersonation();
			IEnumerable<string> sRet = null;
			// As in the other overloads, only sPath is checked, and searchPattern goes straight to
			// the library call.
			if (string.IsNullOrEmpty(sPath))
			{
				try
				{
					Exception exTemp = new Exception("No path specified");
					try
					{
						LogError(exTemp, string.Empty);
					}
					catch (Exception exIgnore)
					{
					}
					exRet = exTemp;
				}
				catch (Exception ex)
				{
				}
				if (objIC is object)
				{
					try
					{
						objIC.Dispose();
					}
					catch (Exception ex)
					{
					}
					objIC = null;
				}
				if (exRet is object)
				{
					throw exRet;
				}

				return null;
			}
			else
			{
				try
				{
					// The List copy keeps the enumeration inside the impersonated section, for the
					// same reason as in the single-argument overload.
					sRet = new List<string>(Directory.EnumerateDirectories(sPath, searchPattern));
				}
				catch (Exception ex)
				{
					exRet = ex;
				}
				if (objIC is object)
				{
					try
					{
						objIC.Dispose();
					}
					catch (Exception ex)
					{
					}
					objIC = null;
				}
				if (exRet is object)
				{
					throw exRet;
				}

				return sRet;
			}
		}

		/// <summary>
		/// With SearchOption.AllDirectories the List holds every folder in the tree, so memory use
		/// grows with the tree's size. There is no DirectoryExists check here, so a missing folder
		/// results in a thrown exception rather than an empty result.
		/// </summary>
		public static IEnumerable<string> DirectoryEnumerateDirectories(string sPath, string searchPattern, SearchOption searchOption)
		{
			Exception exRet = null;
			ImpersonationClass objIC = new ImpersonationClass(sPath);
			objIC.StartImpersonation();
			IEnumerable<string> sRet = null;
			if (string.IsNullOrEmpty(sPath))
			{
				try
				{
					Exception exTemp = new Exception("No path specified");
					try
					{
						LogError(exTemp, string.Empty);
					}
					catch (Exception exIgnore)
					{
					}
					exRet = exTemp;
				}
				catch (Exception ex)
				{
				}
				if (objIC is object)
				{
					try
					{
						objIC.Dispose();
					}
					catch (Exception ex)
					{
					}
					objIC = null;
				}
				if (exRet is object)
				{
					throw exRet;
				}

				return null;
			}
			else
			{
				try
				{
					// Any access error met partway through the recursive walk ends the whole call.
					// Folders already read are discarded, because sRet is never assigned.
					sRet = new List<string>(Directory.EnumerateDirectories(sPath, searchPattern, searchOption));
				}
				catch (Exception ex)
				{
					exRet = ex;
				}
				if (objIC is object)
				{
					try
					{
						objIC.Dispose();
					}
					catch (Exception ex)
					{
					}
					objIC = null;
				}
				if (exRet is object)
				{
					throw exRet;
				}

				return sRet;
			}
		}



		/// <summary>
		/// Returns the folder's creation time as local time, read under impersonation.
		/// </summary>
		public static DateTime DirectoryGetCreationTime(string sPath)
		{
			Exception exRet = null;
			ImpersonationClass objIC = new ImpersonationClass(sPath);
			objIC.StartImpersonation();
			// dtRet starts as DateTime.MinValue and is only replaced if Directory.GetCreationTime
			// returns normally.
			DateTime dtRet = default;
			if (string.IsNullOrEmpty(sPath))
			{
				try
				{
					Exception exTemp = new Exception("No path specified");
					try
					{
						LogError(exTemp, string.Empty);
					}
					catch (Exception exIgnore)
					{
					}
					exRet = exTemp;
				}
				catch (Exception ex)
				{
				}
				if (objIC is object)
				{
					try
					{
						objIC.Dispose();
					}
					catch (Exception ex)
					{
					}
					objIC = null;
				}
				if (exRet is object)
					throw exRet;
				return DateTime.MinValue;
			}
			else
			{
				try
				{
					// When this throws, dtRet stays at its default, but it is never returned
					// because exRet is thrown after disposal.
					dtRet = Directory.GetCreationTime(sPath);
				}
				catch (Exception ex)
				{
					exRet = ex;
				}
				if (objIC is object)
				{
					try
					{
						objIC.Dispose();
					}
					catch (Exception ex)
					{
					}
					objIC = null;
				}
				if (exRet is object)
					throw exRet;
				return dtRet;
			}
		}

		/// <summary>
		/// UTC counterpart of DirectoryGetCreationTime. The flow is identical and only the library
		/// call differs.
		/// </summary>
		public static DateTime DirectoryGetCreationTimeUtc(string sPath)
		{
			Exception exRet = null;
			ImpersonationClass objIC = new ImpersonationClass(sPath);
			objIC.StartImpersonation();
			DateTime dtRet = default;
			if (string.IsNullOrEmpty(sPath))
			{
				try
				{
					Exception exTemp = new Exception("No path specified");
					try
					{
						LogError(exTemp, string.Empty);
					}
					catch (Exception exIgnore)
					{
					}
					exRet = exTemp;
				}
				catch (Exception ex)
				{
				}
				if (objIC is object)
				{
					try
					{
						objIC.Dispose();
					}
					catch (Exception ex)
					{
					}
					objIC = null;
				}
				if (exRet is object)
					throw exRet;
				return DateTime.MinValue;
			}
			else
			{
				try
				{
					// The value comes back with DateTimeKind.Utc, so no local offset is applied.
					dtRet = Directory.GetCreationTimeUtc(sPath);
				}
				catch (Exception ex)
				{
					exRet = ex;
				}
				if (objIC is object)
				{
					try
					{
						objIC.Dispose();
					}
					catch (Exception ex)
					{
					}
					objIC = null;
				}
				if (exRet is object)
					throw exRet;
				return dtRet;
			}
		}

		/// <summary>
		/// Sets the folder's creation time. Because the method returns void, success is signalled
		/// only by the absence of an exception.
		/// </summary>
		public static void DirectorySetCreationTime(string sPath, DateTime oDate)
		{
			Exception exRet = null;
			ImpersonationClass objIC = new ImpersonationClass(sPath);
			objIC.StartImpersonation();
			if (string.IsNullOrEmpty(sPath))
			{
				try
				{
					Exception exTemp = new Exception("No path specified");
					try
					{
						LogError(exTemp, string.Empty);
					}
					catch (Exception exIgnore)
					{
					}
					exRet = exTemp;
				}
				catch (Exception ex)
				{
				}
				if (objIC is object)
				{
					try
					{
						objIC.Dispose();
					}
					catch (Exception ex)
					{
					}
					objIC = null;
				}
				if (exRet is object)
					throw exRet;
			}
			else
			{
				try
				{
					// oDate is treated as local time by Directory.SetCreationTime.
					Directory.SetCreationTime(sPath, oDate);
				}
				catch (Exception ex)
				{
					exRet = ex;
				}
				if (objIC is object)
				{
					try
					{
						objIC.Dispose();
					}
					catch (Exception ex)
					{
					}
					objIC = null;
				}
				if (exRet is object)
					throw exRet;
			}
		}



		/// <summary>
		/// UTC form of the creation-time setter. oDate is passed to Directory.SetCreationTimeUtc,
		/// which treats it as UTC.
		/// </summary>
		public static void DirectorySetCreationTimeUtc(string sPath, DateTime oDate)
		{
			Exception exRet = null;
			ImpersonationClass objIC = new ImpersonationClass(sPath);
			objIC.StartImpersonation();
			if (string.IsNullOrEmpty(sPath))
			{
				try
				{
					Exception exTemp = new Exception("No path specified");
					try
					{
						LogError(exTemp, string.Empty);
					}
					catch (Exception exIgnore)
					{
					}
					exRet = exTemp;
				}
				catch (Exception ex)
				{
				}
				if (objIC is object)
				{
					try
					{
						objIC.Dispose();
					}
					catch (Exception ex)
					{
					}
					objIC = null;
				}
				if (exRet is object)
					throw exRet;
			}
			else
			{
				try
				{
					// Any failure, such as a missing folder or denied access, is held and rethrown
					// only after objIC has been disposed.
					Directory.SetCreationTimeUtc(sPath, oDate);
				}
				catch (Exception ex)
				{
					exRet = ex;
				}
				if (objIC is object)
				{
					try
					{
						objIC.Dispose();
					}
					catch (Exception ex)
					{
					}
					objIC = null;
				}
				if (exRet is object)
					throw exRet;
			}
		}

		/// <summary>
		/// Reads the last-access time in local time, using the same impersonate, call, dispose,
		/// rethrow sequence.
		/// </summary>
		public static DateTime DirectoryGetLastAccessTime(string sPath)
		{
			Exception exRet = null;
			ImpersonationClass objIC = new ImpersonationClass(sPath);
			objIC.StartImpersonation();
			DateTime dtRet = default;
			if (string.IsNullOrEmpty(sPath))
			{
				try
				{
					Exception exTemp = new Exception("No path specified");
					try
					{
						LogError(exTemp, string.Empty);
					}
					catch (Exception exIgnore)
					{
					}
					exRet = exTemp;
				}
				catch (Exception ex)
				{
				}
				if (objIC is object)
				{
					try
					{
						objIC.Dispose();
					}
					catch (Exception ex)
					{
					}
					objIC = null;
				}
				if (exRet is object)
					throw exRet;
				return DateTime.MinValue;
			}
			else
			{
				try
				{
					// The result reflects whatever access time the file system has recorded for
					// the folder.
					dtRet = Directory.GetLastAccessTime(sPath);
				}
				catch (Exception ex)
				{
					exRet = ex;
				}
				if (objIC is object)
				{
					try
					{
						objIC.Dispose();
					}
					catch (Exception ex)
					{
					}
					objIC = null;
				}
				if (exRet is object)
					throw exRet;
				return dtRet;
			}
		}

		/// <summary>
		/// UTC form of the last-access reader, returning the value from
		/// Directory.GetLastAccessTimeUtc.
		/// </summary>
		public static DateTime DirectoryGetLastAccessTimeUtc(string sPath)
		{
			Exception exRet = null;
			ImpersonationClass objIC = new ImpersonationClass(sPath);
			objIC.StartImpersonation();
			DateTime dtRet = default;
			if (string.IsNullOrEmpty(sPath))
			{
				try
				{
					Exception exTemp = new Exception("No path specified");
					try
					{
						LogError(exTemp, string.Empty);
					}
					catch (Exception exIgnore)
					{
					}
					exRet = exTemp;
				}
				catch (Exception ex)
				{
				}
				if (objIC is object)
				{
					try
					{
						objIC.Dispose();
					}
					catch (Exception ex)
					{
					}
					objIC = null;
				}
				if (exRet is object)
					throw exRet;
				return DateTime.MinValue;
			}
			else
			{
				try
				{
					dtRet = Directory.GetLastAccessTimeUtc(sPath);
				}
				catch (Exception ex)
				{
					exRet = ex;
				}
				if (objIC is object)
				{
					try
					{
						objIC.Dispose();
					}
					catch (Exception ex)
					{
					}
					objIC = null;
				}
				if (exRet is object)
					throw exRet;
				return dtRet;
			}
		}

		/// <summary>
		/// Sets the folder's last-access time, with oDate interpreted as local time by the library
		/// call.
		/// </summary>
		public static void DirectorySetLastAccessTime(string sPath, DateTime oDate)
		{
			Exception exRet = null;
			ImpersonationClass objIC = new ImpersonationClass(sPath);
			objIC.StartImpersonation();
			if (string.IsNullOrEmpty(sPath))
			{
				try
				{
					Exception exTemp = new Exception("No path specified");
					try
					{
						LogError(exTemp, string.Empty);
					}
					catch (Exception exIgnore)
					{
					}
					exRet = exTemp;
				}
				catch (Exception ex)
				{
				}
				if (objIC is object)
				{
					try
					{
						objIC.Dispose();
					}
					catch (Exception ex)
					{
					}
					objIC = null;
				}
				if (exRet is object)
					throw exRet;
			}
			else
			{
				try
				{
					// Runs under impersonation, so permission checks apply to the impersonated
					// context rather than to the caller's own account.
					Directory.SetLastAccessTime(sPath, oDate);
				}
				catch (Exception ex)
				{
					exRet = ex;
				}
				if (objIC is object)
				{
					try
					{
						objIC.Dispose();
					}
					catch (Exception ex)
					{
					}
					objIC = null;
				}
				if (exRet is object)
					throw exRet;
			}
		}

		/// <summary>
		/// UTC form of the last-access setter; oDate is treated as UTC.
		/// </summary>
		public static void DirectorySetLastAccessTimeUtc(string sPath, DateTime oDate)
		{
			Exception exRet = null;
			ImpersonationClass objIC = new ImpersonationClass(sPath);
			objIC.StartImpersonation();
			if (string.IsNullOrEmpty(sPath))
			{
				try
				{
					Exception exTemp = new Exception("No path specified");
					try
					{
						LogError(exTemp, string.Empty);
					}
					catch (Exception exIgnore)
					{
					}
					exRet = exTemp;
				}
				catch (Exception ex)
				{
				}
				if (objIC is object)
				{
					try
					{
						objIC.Dispose();
					}
					catch (Exception ex)
					{
					}
					objIC = null;
				}
				if (exRet is object)
					throw exRet;
			}
			else
			{
				try
				{
					Directory.SetLastAccessTimeUtc(sPath, oDate);
				}
				catch (Exception ex)
				{
					exRet = ex;
				}
				if (objIC is object)
				{
					try
					{
						objIC.Dispose();
					}
					catch (Exception ex)
					{
					}
					objIC = null;
				}
				if (exRet is object)
					throw exRet;
			}
		}

		/// <summary>
		/// Reads the last-write time in local time under impersonation.
		/// </summary>
		public static DateTime DirectoryGetLastWriteTime(string sPath)
		{
			Exception exRet = null;
			ImpersonationClass objIC = new ImpersonationClass(sPath);
			objIC.StartImpersonation();
			DateTime dtRet = default;
			if (string.IsNullOrEmpty(sPath))
			{
				try
				{
					Exception exTemp = new Exception("No path specified");
					try
					{
						LogError(exTemp, string.Empty);
					}
					catch (Exception exIgnore)
					{
					}
					exRet = exTemp;
				}
				catch (Exception ex)
				{
				}
				if (objIC is object)
				{
					try
					{
						objIC.Dispose();
					}
					catch (Exception ex)
					{
					}
					objIC = null;
				}
				if (exRet is object)
					throw exRet;
				return DateTime.MinValue;
			}
			else
			{
				try
				{
					// Errors are captured rather than thrown so that objIC is always disposed
					// before the exception leaves the method.
					dtRet = Directory.GetLastWriteTime(sPath);
				}
				catch (Exception ex)
				{
					exRet = ex;
				}
				if (objIC is object)
				{
					try
					{
						objIC.Dispose();
					}
					catch (Exception ex)
					{
					}
					objIC = null;
				}
				if (exRet is object)
					throw exRet;
				return dtRet;
			}
		}

		/// <summary>
		/// UTC form of the last-write reader; otherwise identical to DirectoryGetLastWriteTime.
		/// </summary>
		public static DateTime DirectoryGetLastWriteTimeUtc(string sPath)
		{
			Exception exRet = null;
			ImpersonationClass objIC = new ImpersonationClass(sPath);
			objIC.StartImpersonation();
			DateTime dtRet = default;
			if (string.IsNullOrEmpty(sPath))
			{
				try
				{
					Exception exTemp = new Exception("No path specified");
					try
					{
						LogError(exTemp, string.Empty);
					}
					catch (Exception exIgnore)
					{
					}
					exRet = exTemp;
				}
				catch (Exception ex)
				{
				}
				if (objIC is object)
				{
					try
					{
						objIC.Dispose();
					}
					catch (Exception ex)
					{
					}
					objIC = null;
				}
				if (exRet is object)
					throw exRet;
				return DateTime.MinValue;
			}
			else
			{
				try
				{
					// The result is the stored last-write time expressed in UTC.
					dtRet = Directory.GetLastWriteTimeUtc(sPath);
				}
				catch (Exception ex)
				{
					exRet = ex;
				}
				if (objIC is object)
				{
					try
					{
						objIC.Dispose();
					}
					catch (Exception ex)
					{
					}
					objIC = null;
				}
				if (exRet is object)
					throw exRet;
				return dtRet;
			}
		}



		#endregion




	}

}
