/*
 * Checks out a shared document for the current handler through stored procedures on a connection
 * object. When the checkout is granted, it copies the file into a new folder under LocalPath and
 * records that copy's host and path. Callers that already hold a track reference get only an
 * existence check. Files outside network security, and runs with checkout turned off, get only a
 * track reference lookup. Conflicts and folder or copy failures are reported through the class's
 * events, and copy or confirmation failures after the checkout row was returned call
 * UndoCheckoutByTrackReference.
 */
using KHSecurityX;
using GalvoNix;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using VelteTix.EvlavelIntegration;
using System;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Runtime.CompilerServices;

namespace GarlaZo
{
    public partial class NetworkSecurity
    {
        /// <summary>
        /// Returns null when a caller-supplied track reference does not resolve to an existing
        /// file, and the unchanged sFile when no local copy is needed. It returns the result of
        /// FileGetLocal when checkout functionality is off, and the path of the new local copy on a
        /// confirmed checkout. Every refusal or failure returns an empty string. npTrackReference
        /// and npCurrentVersion are read as input and are written only on the two lookup paths.
        /// </summary>
        public static string FileCheckout(string sFile, object oOwnerWindow, string sCurrentHandler, ref int npTrackReference, ref int npCurrentVersion)
        {
            int nUserPermissions = default;
            // Track reference taken from the checkout procedure's row; it keys the later
            // set-local-path call and is the reference passed to UndoCheckoutByTrackReference when
            // a step after the checkout fails.
            int nRet = default;
            string local = default;
            // Connection object, opened lazily only when a stored procedure is needed; branches
            // that hold it close and dispose it, each step in its own try, and set it to null
            // before returning.
            KHData oKHD = null;
            try
            {
                // A nonzero reference means the caller already identified the tracked file and
                // version, so no stored procedure runs and the file is only checked for existence.
                if (npTrackReference != 0)
                {
                    // null here, unlike the empty string used for failures, tells the caller that
                    // the given reference and version do not resolve to an existing file.
                    if (!FileExists(npTrackReference, npCurrentVersion, sFile))
                    {
                        if (oKHD != null)
                        {
                            try
                            {
                                oKHD.CloseConnection();
                            }
                            catch (Exception ex)
                            {
                                ProjectData.SetProjectError(ex);
                                ProjectData.ClearProjectError();
                            }
                            try
                            {
                                oKHD.Dispose();
                            }
                            catch (Exception ex)
                            {
                                ProjectData.SetProjectError(ex);
                                ProjectData.ClearProjectError();
                            }
                            oKHD = null;
                        }
                        local = null;
                        return local;
                    }
                    // The reference resolves, so the shared path is handed back unchanged.
                    local = sFile;
                    return local;
                }
                // Documents not under network security are never checked out; the lookup below
                // only reports their track reference and current version, and the shared path
                // itself is returned.
                if (!FileUsesNetworkSecurity(sFile))
                {
                    if (oKHD == null)
                    {
                        // SetProjectError followed at once by ClearProjectError records the
                        // exception in the Visual Basic error state and clears it, so the failure
                        // is ignored. A connection that cannot be opened makes the lookup call
                        // fail inside its own try, and the outputs stay 0.
                        try { oKHD = GetKHD(); } catch (Exception ex) { ProjectData.SetProjectError(ex); ProjectData.ClearProjectError(); }
                    };
                    DataSet oDSTemp = default;
                    var oParams = new OleDbParameter[]
                    {
                    new OleDbParameter("HomeIdentifier", OleDbType.VarChar, 500){ Value = sFile }
                    };
                    oDSTemp = null;
                    // Both outputs are zeroed first, so a missing row, a row with TrackReference 0
                    // or a failed call all leave them at 0.
                    npTrackReference = 0;
                    npCurrentVersion = 0;
                    try
                    {
                        // The procedure is looked up by the shared path, passed as HomeIdentifier
                        // with a 500 character limit.
                        oDSTemp = oKHD.FillDataSet("[dbo].[ky_NETSPGetDocumentTrackreference]", oParams, true);
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        ProjectData.ClearProjectError();
                    }

                    if (oDSTemp != null)
                    {
                        // Each level is tested separately, so a data set with no tables, or with
                        // an empty first table, counts the same as no result.
                        if (oDSTemp.Tables != null)
                            if (oDSTemp.Tables.Count > 0)
                                if (oDSTemp.Tables[0].Rows != null)
                                    if (oDSTemp.Tables[0].Rows.Count > 0)
                                    {
                                        var oTemp = oDSTemp.Tables[0].Rows[0];
                                        // Only the first row is read, and a TrackReference equal
                                        // to 0 counts as untracked. Example: a row with
                                        // TrackReference 42 and CurrentVersion 3 sets the outputs
                                        // to 42 and 3.
                                        if (Operators.ConditionalCompareObjectNotEqual(oTemp["TrackReference"], 0, false))
                                        {
                                            npTrackReference = Conversions.ToInteger(oTemp["TrackReference"]);
                                            npCurrentVersion = Conversions.ToInteger(oTemp["CurrentVersion"]);
                                        }

                                        oTemp = null;
                                    }

                        try { oDSTemp.Dispose(); } catch (Exception ex) { ProjectData.SetProjectError(ex); ProjectData.ClearProjectError(); }
                        oDSTemp = null;
                    }

                    // Close comes before Dispose, each in its own try, so a failure in one does
                    // not skip the other.
                    if (oKHD != null)
                    {
                        try { oKHD.CloseConnection(); } catch (Exception ex) { ProjectData.SetProjectError(ex); ProjectData.ClearProjectError(); }
                        try { oKHD.Dispose(); } catch (Exception ex) { ProjectData.SetProjectError(ex); ProjectData.ClearProjectError(); }
                        oKHD = null;
                    }

                    local = sFile;
                    return local;
                }
            }
            catch (Exception ex)
            {
                // Any exception escaping the two branches above is reported through
                // LogHandledErrorEvent, the connection is released, and an empty string is
                // returned.
                ProjectData.SetProjectError(ex);
                var excp = ex;
                // The event delegate is read once into a local, so the null test and the call use
                // the same value.
                LogHandledErrorEventHandler LogHandledErrorEventEvent = LogHandledErrorEvent;
                if (LogHandledErrorEventEvent != null) { LogHandledErrorEventEvent(excp); }
                if (oKHD != null)
                {
                    try { oKHD.CloseConnection(); } catch (Exception ex1) { ProjectData.SetProjectError(ex1); ProjectData.ClearProjectError(); }
                    try { oKHD.Dispose(); } catch (Exception ex1) { ProjectData.SetProjectError(ex1); ProjectData.ClearProjectError(); }
                    oKHD = null;
                };
                local = "";
                ProjectData.ClearProjectError();
                return local;
            }

            // Reached only for a zero track reference on a file under network security. With
            // checkout functionality off, the same lookup runs, and FileGetLocal then decides the
            // returned path.
            if (!UseCheckoutFunctionality)
            {
                if (oKHD == null)
                {
                    try
                    {
                        oKHD = GetKHD();
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        ProjectData.ClearProjectError();
                    }
                }

                DataSet oDSTemp = default;
                var oParams = new OleDbParameter[]
                {
                    new OleDbParameter("HomeIdentifier", OleDbType.VarChar, 500){ Value = sFile }
                };
                oDSTemp = null;
                npTrackReference = 0;
                npCurrentVersion = 0;
                try
                {
                    // Unlike the branch above, the lookup is skipped outright when no connection
                    // could be opened.
                    if (oKHD != null) oDSTemp = oKHD.FillDataSet("[dbo].[ky_NETSPGetDocumentTrackreference]", oParams, true);
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    ProjectData.ClearProjectError();
                }

                if (oDSTemp != null)
                {
                    if (oDSTemp.Tables != null)
                        if (oDSTemp.Tables.Count > 0)
                            if (oDSTemp.Tables[0].Rows != null)
                                if (oDSTemp.Tables[0].Rows.Count > 0)
                                {
                                    var oTemp = oDSTemp.Tables[0].Rows[0];
                                    if (Operators.ConditionalCompareObjectNotEqual(oTemp["TrackReference"], 0, false))
                                    {
                                        npTrackReference = Conversions.ToInteger(oTemp["TrackReference"]);
                                        npCurrentVersion = Conversions.ToInteger(oTemp["CurrentVersion"]);
                                    }

                                    oTemp = null;
                                }
                    try { oDSTemp.Dispose(); }
                    catch (Exception ex) { ProjectData.SetProjectError(ex); ProjectData.ClearProjectError(); }
                    oDSTemp = null;
                }

                // The connection is released before FileGetLocal runs and is not used again on
                // this path.
                if (oKHD != null)
                {
                    try { oKHD.CloseConnection(); } catch (Exception ex) { ProjectData.SetProjectError(ex); ProjectData.ClearProjectError(); }
                    try { oKHD.Dispose(); } catch (Exception ex) { ProjectData.SetProjectError(ex); ProjectData.ClearProjectError(); }
                }

                // No checkout is recorded on this path; the returned path comes entirely from
                // FileGetLocal.
                local = FileGetLocal(sFile, RuntimeHelpers.GetObjectValue(oOwnerWindow), sCurrentHandler);
                return local;
            }

            // Checkout path: the file is under network security, no reference was supplied, and
            // checkout functionality is on.
            OleDbParameter[] oParam;
            OleDbParameter oParam1;
            OleDbParameter oParam2;
            OleDbParameter oParam3;
            OleDbParameter oParam4;
            try
            {
                // TrackReference is sent as 0; the real reference is taken from the row the
                // procedure returns.
                oParam1 = new OleDbParameter("TrackReference", OleDbType.Integer) { Value = 0 };
                oParam2 = new OleDbParameter("HomeIdentifier", OleDbType.VarChar, 500){ Value = sFile };
                oParam3 = new OleDbParameter("Handler", OleDbType.VarChar, 10) { Value = sCurrentHandler };
                // The shared file's last write time is read once. oParam4.Value then serves as the
                // reference time in both later row comparisons, so oParam4 is never rebuilt when
                // the other parameters are.
                oParam4 = new OleDbParameter("LastWriteTime", OleDbType.Date) { Value = FileGetLastWriteTime(sFile) };
                oParam = new OleDbParameter[] { oParam1, oParam2, oParam3, oParam4 };
            }
            catch (Exception ex)
            {
                // Any exception while building the parameters, such as one from
                // FileGetLastWriteTime, releases the connection, is logged through
                // LogHandledErrorEvent, and ends the checkout with an empty string.
                ProjectData.SetProjectError(ex);
                var excp = ex;
                if (oKHD != null)
                {
                    try { oKHD.CloseConnection(); } catch (Exception ex1) { ProjectData.SetProjectError(ex1); ProjectData.ClearProjectError(); }
                    try { oKHD.Dispose(); } catch (Exception ex1) { ProjectData.SetProjectError(ex1); ProjectData.ClearProjectError(); }
                    oKHD = null;
                }
                if (LogHandledErrorEvent != null)
                {
                    LogHandledErrorEvent(excp);
                }
                local = "";
                ProjectData.ClearProjectError();
                return local;
            };
            DataSet oDSOut = default;
            try
            {
                if (oKHD == null)  {try { oKHD = GetKHD(); } catch (Exception ex) { ProjectData.SetProjectError(ex); ProjectData.ClearProjectError(); }};
                // The checkout procedure gets the four parameters above; a failed call is
                // swallowed and leaves oDSOut null.
                if (oKHD != null) oDSOut = oKHD.FillDataSet("[dbo].[ky_NETSPCheckoutDocument]", oParam, true);
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }
            // Separates a call that produced no data set from one that returned no tracked row:
            // the first ends in an empty string, the second in the shared path.
            var checkoutCallFailed = oDSOut == null;
            // oOut starts true and is cleared only when the returned row shows a conflict;
            // hadCheckout becomes true only for a row with a nonzero TrackReference.
            var oOut = true;
            var hadCheckout = false;
            if (oDSOut != null)
            {
                if (oDSOut.Tables != null)
                    if (oDSOut.Tables.Count > 0)
                        if (oDSOut.Tables[0].Rows != null)
                            if (oDSOut.Tables[0].Rows.Count > 0)
                            {
                                var oTemp = oDSOut.Tables[0].Rows[0];
                                if (Operators.ConditionalCompareObjectNotEqual(oTemp["TrackReference"], 0, false))
                                {
                                    nRet = Conversions.ToInteger(oTemp["TrackReference"]);
                                    hadCheckout = true;
                                    // The checkout is refused when the row's HomeIdentifier or
                                    // Handler differs from this call's, when its LastWriteTime is
                                    // 2 seconds or more from the shared file's, or when it already
                                    // has a LocalPath. Example: a row for the same file and
                                    // handler, with timestamps 1 second apart and an empty
                                    // LocalPath, passes, so the checkout proceeds.
                                    if (Conversions.ToBoolean(Operators.OrObject(Operators.OrObject(Operators.OrObject(Operators.CompareObjectNotEqual(oTemp["HomeIdentifier"], sFile, false), Operators.CompareObjectNotEqual(oTemp["Handler"], sCurrentHandler, false)), Math.Abs(DateAndTime.DateDiff(DateInterval.Second, Conversions.ToDate(oTemp["LastWriteTime"]), Conversions.ToDate(oParam4.Value))) >= 2L), Operators.NotObject(string.IsNullOrEmpty(Conversions.ToString(oTemp["LocalPath"]))))))
                                    {
                                        // A matching handler and a timestamp within 2 seconds mean
                                        // the conflict lies in the home identifier or an existing
                                        // local path, so the user is sent to the row's LocalPath.
                                        // Any other conflict raises DocumentAlreadyCheckedOutEvent
                                        // with the holder's HandlerName and CheckedOutAt. Example:
                                        // a different Handler always takes the second route.
                                        if (Conversions.ToBoolean(Operators.AndObject(Operators.CompareObjectEqual(oTemp["Handler"], sCurrentHandler, false), Math.Abs(DateAndTime.DateDiff(DateInterval.Second, Conversions.ToDate(oTemp["LastWriteTime"]), Conversions.ToDate(oParam4.Value))) < 2L)))
                                        {
                                            NavigateToOpenDocumentEventHandler NavigateToOpenDocumentEventEvent = NavigateToOpenDocumentEvent;
                                            if (NavigateToOpenDocumentEventEvent != null) { NavigateToOpenDocumentEventEvent(Conversions.ToString(oTemp["LocalPath"]), RuntimeHelpers.GetObjectValue(oOwnerWindow)); }
                                        }
                                        else
                                        {
                                            DocumentAlreadyCheckedOutEventHandler DocumentAlreadyCheckedOutEventEvent = DocumentAlreadyCheckedOutEvent;
                                            if (DocumentAlreadyCheckedOutEventEvent != null) { DocumentAlreadyCheckedOutEventEvent(RuntimeHelpers.GetObjectValue(oOwnerWindow), sFile, Conversions.ToString(oTemp["HandlerName"]), Conversions.ToDate(oTemp["CheckedOutAt"]), ref nUserPermissions); }
                                        }

                                        // A conflict leaves hadCheckout true but oOut false, which
                                        // below returns an empty string without calling
                                        // UndoCheckoutByTrackReference.
                                        oOut = false;
                                    }
                                }

                                oTemp = null;
                            }

                try
                {
                  // The data set is disposed whatever it held; oDSOut is reused for the
                  // set-local-path call.
                  oDSOut.Dispose();
                  }
                  catch (Exception ex) { ProjectData.SetProjectError(ex); ProjectData.ClearProjectError(); }
                  oDSOut = null;
                  }

              // No tracked row means there is nothing to copy, so the shared file itself is
              // returned. A check-out call that failed or gave no data set returns "".
              if (!hadCheckout)
              {
                  if (oKHD != null)
                  {
                      try { oKHD.CloseConnection(); } catch (Exception ex) { ProjectData.SetProjectError(ex); ProjectData.ClearProjectError(); }
                      try { oKHD.Dispose(); } catch (Exception ex) { ProjectData.SetProjectError(ex); ProjectData.ClearProjectError(); }
                      oKHD = null;
                  }
                  local = checkoutCallFailed ? "" : sFile;
              }
              else
              {
                  // oOut false here means a conflict event was already raised, so only the
                  // connection is released.
                  if (!oOut)
                  {
                      if (oKHD != null)
                      {
                          try { oKHD.CloseConnection(); } catch (Exception ex) { ProjectData.SetProjectError(ex); ProjectData.ClearProjectError(); }
                          try { oKHD.Dispose(); } catch (Exception ex) { ProjectData.SetProjectError(ex); ProjectData.ClearProjectError(); }
                          oKHD = null;
                      }
                      local = "";
                  }
                  else
                  {
                      // A zero reference leaves nothing to record a local path against, so no copy
                      // is made.
                      if (nRet == 0)
                      {
                          if (oKHD != null)
                          {
                              try { oKHD.CloseConnection(); } catch (Exception ex) { ProjectData.SetProjectError(ex); ProjectData.ClearProjectError(); }
                              try { oKHD.Dispose(); } catch (Exception ex) { ProjectData.SetProjectError(ex); ProjectData.ClearProjectError(); }
                              oKHD = null;
                          };
                          local = "";
                      }
                      else
                      {
                          // Copies go under the folder named by the LocalPath property, which is
                          // created first if absent.
                          string sTempDir = LocalPath;
                          try
                          {
                              if (!DirectoryExists(sTempDir))
                                  DirectoryCreate(sTempDir);
                          }
                          catch (Exception ex)
                          {
                              // A failure creating the base folder is logged through
                              // LogDebugErrorEvent and reported to the user through
                              // CannotCheckoutDocumentCreateFolderEvent with the exception
                              // message.
                              ProjectData.SetProjectError(ex);
                              var excp = ex;
                              if (oKHD != null)
                              {
                                  try { oKHD.CloseConnection(); } catch (Exception ex1) { ProjectData.SetProjectError(ex1); ProjectData.ClearProjectError(); }
                                  try { oKHD.Dispose(); } catch (Exception ex1) { ProjectData.SetProjectError(ex1); ProjectData.ClearProjectError(); }
                                  oKHD = null;
                              }

                              LogDebugErrorEventHandler LogDebugErrorEventEvent = LogDebugErrorEvent;
                              if (LogDebugErrorEventEvent != null) { LogDebugErrorEventEvent(excp, "Globals.CheckoutDocument", "Create Checkout Folder"); }

                              CannotCheckoutDocumentCreateFolderEventHandler CannotCheckoutDocumentCreateFolderEventEvent = CannotCheckoutDocumentCreateFolderEvent;
                              if (CannotCheckoutDocumentCreateFolderEventEvent != null) { CannotCheckoutDocumentCreateFolderEventEvent(RuntimeHelpers.GetObjectValue(oOwnerWindow), sTempDir, excp.Message, ref nUserPermissions); }

                              local = "";
                              ProjectData.ClearProjectError();
                              return local;
                          };
                          // The folder is checked again after creation. A folder still missing
                          // without any exception is reported with a fixed message in place of
                          // exception text.
                          if (!DirectoryExists(sTempDir))
                          {
                              if (oKHD != null)
                              {
                                  try { oKHD.CloseConnection(); } catch (Exception ex) { ProjectData.SetProjectError(ex); ProjectData.ClearProjectError(); }
                                  try { oKHD.Dispose(); } catch (Exception ex) { ProjectData.SetProjectError(ex); ProjectData.ClearProjectError(); }
                                  oKHD = null;
                              }

                              CannotCheckoutDocumentCreateFolderEventHandler CannotCheckoutDocumentCreateFolderEventEvent = CannotCheckoutDocumentCreateFolderEvent;
                              if (CannotCheckoutDocumentCreateFolderEventEvent != null) { CannotCheckoutDocumentCreateFolderEventEvent(RuntimeHelpers.GetObjectValue(oOwnerWindow), sTempDir, "Folder was not created. No errors were reported", ref nUserPermissions); }

                              local = "";
                          }
                          else
                          {
                              // Each checkout gets its own subfolder named "Checkout" followed by
                              // the current tick count, so checkouts made at different ticks never
                              // share a folder.
                              sTempDir = Path.Combine(sTempDir, "Checkout" + DateTime.Now.Ticks);
                              try
                              {
                                  // The subfolder goes through the same create, catch and recheck
                                  // steps as the base folder.
                                  if (!DirectoryExists(sTempDir))
                                      DirectoryCreate(sTempDir);
                              }
                              catch (Exception ex)
                              {
                                  ProjectData.SetProjectError(ex);
                                  var excp = ex;
                                  if (oKHD != null)
                                  {
                                      try { oKHD.CloseConnection(); } catch (Exception ex1) { ProjectData.SetProjectError(ex1); ProjectData.ClearProjectError(); }
                                      try { oKHD.Dispose(); } catch (Exception ex1) { ProjectData.SetProjectError(ex1); ProjectData.ClearProjectError(); }
                                      oKHD = null;
                                  }

                                  LogDebugErrorEventHandler LogDebugErrorEventEvent = LogDebugErrorEvent;
                                  if (LogDebugErrorEventEvent != null) { LogDebugErrorEventEvent(excp, "Globals.CheckoutDocument", "Create Checkout Folder"); }

                                  CannotCheckoutDocumentCreateFolderEventHandler CannotCheckoutDocumentCreateFolderEventEvent = CannotCheckoutDocumentCreateFolderEvent;
                                  if (CannotCheckoutDocumentCreateFolderEventEvent != null) { CannotCheckoutDocumentCreateFolderEventEvent(RuntimeHelpers.GetObjectValue(oOwnerWindow), sTempDir, excp.Message, ref nUserPermissions); }

                                  local = "";
                                  ProjectData.ClearProjectError();
                                  return local;
                              };
                              if (!DirectoryExists(sTempDir))
                              {
                                  if (oKHD != null)
                                  {
                                      try { oKHD.CloseConnection(); } catch (Exception ex) { ProjectData.SetProjectError(ex); ProjectData.ClearProjectError(); }
                                      try { oKHD.Dispose(); } catch (Exception ex) { ProjectData.SetProjectError(ex); ProjectData.ClearProjectError(); }
                                      oKHD = null;
                                  }

                                  CannotCheckoutDocumentCreateFolderEventHandler CannotCheckoutDocumentCreateFolderEventEvent = CannotCheckoutDocumentCreateFolderEvent;
                                  if (CannotCheckoutDocumentCreateFolderEventEvent != null) { CannotCheckoutDocumentCreateFolderEventEvent(RuntimeHelpers.GetObjectValue(oOwnerWindow), sTempDir, "Folder was not created. No errors were reported", ref nUserPermissions); }

                                  local = "";
                              }
                              else
                              {
                                  // sTempDir now names the copy itself; for a shared file named
                                  // report.docx, the copy is report.docx inside the new Checkout
                                  // folder.
                                  sTempDir = Path.Combine(sTempDir, Path.GetFileName(sFile));
                                  try
                                  {
                                      // Only the copy decides success. The three timestamp copies
                                      // after it each swallow their own failure, so one failing
                                      // does not skip the others.
                                      FileCopy(sFile, sTempDir);
                                      try
                                      {
                                          FileSetCreationTime(sTempDir, FileGetCreationTime(sFile));
                                      }
                                      catch (Exception ex)
                                      {
                                          ProjectData.SetProjectError(ex);
                                          ProjectData.ClearProjectError();
                                      }

                                      try
                                      {
                                          FileSetLastAccessTime(sTempDir, FileGetLastAccessTime(sFile));
                                      }
                                      catch (Exception ex)
                                      {
                                          ProjectData.SetProjectError(ex);
                                          ProjectData.ClearProjectError();
                                      }

                                      try
                                      {
                                          // The last write time is copied so the local copy
                                          // carries the shared file's timestamp.
                                          FileSetLastWriteTime(sTempDir, FileGetLastWriteTime(sFile));
                                      }
                                      catch (Exception ex)
                                      {
                                          ProjectData.SetProjectError(ex);
                                          ProjectData.ClearProjectError();
                                      }
                                  }
                                  catch (Exception ex)
                                  {
                                      // A failed copy releases the connection, undoes the checkout
                                      // by nRet, logs the exception as "Copy Local", raises
                                      // CannotCheckoutDocumentLocalCopyFailEvent, and returns an
                                      // empty string.
                                      ProjectData.SetProjectError(ex);
                                      var excp = ex;
                                      if (oKHD != null)
                                      {
                                          try { oKHD.CloseConnection(); } catch (Exception ex1) { ProjectData.SetProjectError(ex1); ProjectData.ClearProjectError(); }
                                          try { oKHD.Dispose(); } catch (Exception ex1) { ProjectData.SetProjectError(ex1); ProjectData.ClearProjectError(); }
                                          oKHD = null;
                                      };
                                      // An undo failure is swallowed so the error still reaches
                                      // the log and the user.
                                      try { UndoCheckoutByTrackReference(nRet, sCurrentHandler); } catch (Exception ex1) { ProjectData.SetProjectError(ex1); ProjectData.ClearProjectError(); }
                                      ;
                                      LogDebugErrorEventHandler LogDebugErrorEventEvent = LogDebugErrorEvent;
                                      if (LogDebugErrorEventEvent != null) { LogDebugErrorEventEvent(excp, "Globals.CheckoutDocument", "Copy Local"); };
                                      CannotCheckoutDocumentLocalCopyFailEventHandler CannotCheckoutDocumentLocalCopyFailEventEvent = CannotCheckoutDocumentLocalCopyFailEvent;
                                      if (CannotCheckoutDocumentLocalCopyFailEventEvent != null) { CannotCheckoutDocumentLocalCopyFailEventEvent(RuntimeHelpers.GetObjectValue(oOwnerWindow), sTempDir, excp.Message, ref nUserPermissions); };
                                      local = "";
                                      ProjectData.ClearProjectError();
                                      return local;
                                  }

                                  // A copy that raised nothing but is not found afterward is
                                  // undone and reported the same way, with a fixed message.
                                  if (!FileExists(sTempDir))
                                  {
                                      if (oKHD != null)
                                      {
                                          try { oKHD.CloseConnection(); } catch (Exception ex) { ProjectData.SetProjectError(ex); ProjectData.ClearProjectError(); }
                                          try { oKHD.Dispose(); } catch (Exception ex) { ProjectData.SetProjectError(ex); ProjectData.ClearProjectError(); }
                                          oKHD = null;
                                      };
                                      try { UndoCheckoutByTrackReference(nRet, sCurrentHandler); } catch (Exception ex) { ProjectData.SetProjectError(ex); ProjectData.ClearProjectError(); };
                                      CannotCheckoutDocumentLocalCopyFailEventHandler CannotCheckoutDocumentLocalCopyFailEventEvent = CannotCheckoutDocumentLocalCopyFailEvent;
                                      if (CannotCheckoutDocumentLocalCopyFailEventEvent != null) { CannotCheckoutDocumentLocalCopyFailEventEvent(RuntimeHelpers.GetObjectValue(oOwnerWindow), sTempDir, "No local copy created, no error reported.", ref nUserPermissions); };
                                      local = "";
                                  }
                                  else
                                  {
                                   // The second call identifies the checkout by nRet and records
                                   // where the copy lives: the host from Environment.MachineName
                                   // and the path sTempDir.
                                   oParam1 = new OleDbParameter("TrackReference", OleDbType.Integer) { Value = nRet };
                                   oParam3 = new OleDbParameter("Handler", OleDbType.VarChar, 10) { Value = sCurrentHandler };
                                   var oParam5 = new OleDbParameter("LocalHost", OleDbType.VarChar, 100) { Value = Environment.MachineName };
                                   var oParam6 = new OleDbParameter("LocalPath", OleDbType.VarChar, 500) { Value = sTempDir };
                                   oParam = new OleDbParameter[] { oParam1, oParam3, oParam5, oParam6 };
                                      // oOut is cleared here so that only a matching confirmation
                                      // row turns the checkout into a success.
                                      oOut = false;
                                  try
                                  {
                                      {if (oKHD == null)  {try { oKHD = GetKHD(); } catch (Exception ex) { ProjectData.SetProjectError(ex); ProjectData.ClearProjectError(); }};
                                      // A failed or skipped set-local-path call leaves oDSOut
                                      // null, so oOut stays false and the checkout is undone
                                      // below.
                                      if (oKHD != null) oDSOut = oKHD.FillDataSet("[dbo].[ky_NETSPCheckoutDocumentSetLocalPath]", oParam, true);
                                      }
                                  }
                                  catch (Exception ex)
                                  {
                                      ProjectData.SetProjectError(ex);
                                      ProjectData.ClearProjectError();
                                  }

                                  if (oDSOut != null)
                                  {
                                      if (oDSOut.Tables != null)
                                          if (oDSOut.Tables.Count > 0)
                                              if (oDSOut.Tables[0].Rows != null)
                                                  if (oDSOut.Tables[0].Rows.Count > 0)
                                                  {
                                                      var oTemp = oDSOut.Tables[0].Rows[0];
                                                      // The returned row must repeat the shared path and
                                                      // the handler, must have a LastWriteTime within 2
                                                      // seconds of oParam4's original value, and must
                                                      // match the new local path exactly. Example: a row
                                                      // whose LocalPath names a different Checkout folder
                                                      // fails the test even if everything else matches.
                                                      if (Conversions.ToBoolean(Operators.AndObject(Operators.AndObject(Operators.AndObject(Operators.CompareObjectEqual(oTemp["HomeIdentifier"], sFile, false), Operators.CompareObjectEqual(oTemp["Handler"], sCurrentHandler, false)), Math.Abs(DateAndTime.DateDiff(DateInterval.Second, Conversions.ToDate(oTemp["LastWriteTime"]), Conversions.ToDate(oParam4.Value))) < 2L), Operators.CompareObjectEqual(oTemp["LocalPath"], sTempDir, false)))) { oOut = true; } oTemp = null;
                                                  }

                                      try { oDSOut.Dispose(); } catch (Exception ex) { ProjectData.SetProjectError(ex); ProjectData.ClearProjectError(); }
                                      oDSOut = null;
                                  }

                                  // The connection is released before the result is chosen, since
                                  // nothing after this needs it.
                                  if (oKHD != null)
                                  {
                                      try { oKHD.CloseConnection(); } catch (Exception ex) { ProjectData.SetProjectError(ex); ProjectData.ClearProjectError(); }
                                      try { oKHD.Dispose(); } catch (Exception ex) { ProjectData.SetProjectError(ex); ProjectData.ClearProjectError(); }
                                      oKHD = null;
                                  }

                                  // On confirmation, the path of the local copy is returned to the
                                  // caller.
                                  if (oOut) { local = sTempDir; } else
                                  {
                                              // Without confirmation, the checkout is undone by
                                              // nRet and an empty string is returned.
                                              try { UndoCheckoutByTrackReference(nRet, sCurrentHandler); } catch (Exception ex) { ProjectData.SetProjectError(ex); ProjectData.ClearProjectError(); }
                                              local = "";
                                          }
                                      }
                                  }
                              }
                          }
                      }
                  }

            // Every branch from the checkout call onward sets local before reaching here, to
            // sFile, an empty string or the local copy path.
            return local;
        }
    }
}
