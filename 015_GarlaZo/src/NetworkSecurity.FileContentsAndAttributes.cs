/*
 * Runs common System.IO file operations (text read, write and append, byte writes, attributes,
 * length, and creation times) while an ImpersonationClass built from the target path is active.
 * Each wrapper uses the same shape: construct and start impersonation, log and queue an exception
 * for an empty path, otherwise run the IO call and capture any exception, dispose the
 * impersonation, then rethrow. Because the throw is deferred, disposal runs whether or not the
 * call succeeded. The creation-time overload that takes matter, track and version numbers first
 * looks the document up through a stored procedure and may read the time from Azure blob storage
 * before falling back to the path-based wrapper.
 */
#define Track_States

using System;
using System.Data;
using System.Text;
using Microsoft.VisualBasic;
using System.Windows;
using Microsoft.VisualBasic.CompilerServices;
using System.IO;
using GalvoNix;
using System.Data.OleDb;
using System.Security.Principal;
using EvlavelCommon;
using System.Runtime.CompilerServices;
using KHAzureFunctions;

namespace GarlaZo
{
    public partial class NetworkSecurity
    {

        /// <summary>
        /// Replacement for the File.ReadAllText to work with impersonation
        /// </summary>
        /// <param name="sPath"></param>
        /// <returns></returns>
        public static string FileReadAllText(string sPath)
        {
            // Holds the exception to rethrow once the impersonation has been disposed; deferring
            // the throw lets cleanup run on both the success and the failure path without a
            // finally block.
            Exception vbThrow = null;

            // The impersonation is constructed and started before the path is checked, so the
            // constructor and StartImpersonation receive the path even when it is null or empty.
            ImpersonationClass oImp = new ImpersonationClass(sPath);
            oImp.StartImpersonation();
            if (string.IsNullOrEmpty(sPath))
            {
                // For an empty path an exception is built, passed to LogError, and queued for
                // rethrow. The inner catch swallows logging failures, so a broken logger cannot
                // replace the path error.
                try { var ex1 = new Exception("No path specified"); ; try { LogError(ex1, string.Empty); } catch { } ; vbThrow = ex1; }
                catch { }

                // Disposal errors are swallowed so they cannot mask the queued exception or a
                // successful result.
                try { if (oImp != null) oImp.Dispose(); } catch { }
                oImp = null;

                // Callers with an empty path get the logged "No path specified" exception rather
                // than the null below.
                if (vbThrow != null) throw vbThrow;
                return null;
            }
            else
            {
                string vbRetVal = null;
                try
                {
                    // File.ReadAllText detects the encoding from a byte-order mark and reads UTF-8
                    // when there is none.
                    vbRetVal = File.ReadAllText(sPath);
                }
                catch (Exception exc)
                {
                    // Every exception is caught here, including missing-file and access errors, so
                    // the impersonation can be disposed before the same exception object is
                    // rethrown.
                    vbThrow = exc;
                }

                try { if (oImp != null) oImp.Dispose(); } catch { }
                oImp = null;

                // The IO exception is rethrown only after disposal; on success the text read under
                // impersonation is returned.
                if (vbThrow != null) throw vbThrow;
                return vbRetVal;
            }
        }

        /// <summary>
        /// Replacement for the File.ReadAllText to work with impersonation
        /// </summary>
        /// <param name="sPath"></param>
        /// <param name="oEncoding"></param>
        /// <returns></returns>
        public static string FileReadAllText(string sPath, System.Text.Encoding oEncoding)
        {
            // Same flow as the single-argument overload; only the read call differs.
            Exception vbThrow = null;

            ImpersonationClass oImp = new ImpersonationClass(sPath);
            oImp.StartImpersonation();
            if (string.IsNullOrEmpty(sPath))
            {
                try { var ex1 = new Exception("No path specified"); ; try { LogError(ex1, string.Empty); } catch { } ; vbThrow = ex1; }
                catch { }

                try { if (oImp != null) oImp.Dispose(); } catch { }
                oImp = null;

                if (vbThrow != null) throw vbThrow;
                return null;
            }
            else
            {
                string vbRetVal = null;
                try
                {
                    // The supplied encoding applies when the file has no byte-order mark; a mark
                    // found in the file takes precedence.
                    vbRetVal = File.ReadAllText(sPath, oEncoding);
                }
                catch (Exception exc)
                {
                    vbThrow = exc;
                }

                try { if (oImp != null) oImp.Dispose(); } catch { }
                oImp = null;

                if (vbThrow != null) throw vbThrow;
                return vbRetVal;
            }
        }
        /// <summary>
        /// Replacement for the File.WriteAllText to work with impersonation
        /// </summary>
        /// <param name="sPath"></param>
        /// <param name="sText"></param>
        public static void FileWriteAllText(string sPath, string sText)
        {
            // Write wrappers return nothing, so the only outcome for an empty path is the queued
            // exception.
            Exception vbThrow = null;

            ImpersonationClass oImp = new ImpersonationClass(sPath);
            oImp.StartImpersonation();
            // An empty or null path never reaches File.WriteAllText; it is logged and thrown as a
            // plain Exception instead of the ArgumentException the library would raise.
            if (string.IsNullOrEmpty(sPath))
            {
                try { var ex1 = new Exception("No path specified"); ; try { LogError(ex1, string.Empty); } catch { } ; vbThrow = ex1; }
                catch { }

                try { if (oImp != null) oImp.Dispose(); } catch { }
                oImp = null;

                if (vbThrow != null) throw vbThrow;
            }
            else
            {
                try
                {
                    // Creates the file or overwrites an existing one in full, writing UTF-8
                    // without a byte-order mark; a missing directory raises an exception that is
                    // captured below.
                    File.WriteAllText(sPath, sText);
                }
                catch (Exception exc)
                {
                    vbThrow = exc;
                }

                try { if (oImp != null) oImp.Dispose(); } catch { }
                oImp = null;

                // Rethrows the captured write error only after the impersonation has been
                // released.
                if (vbThrow != null) throw vbThrow;
            }
        }
        /// <summary>
        /// Replacement for the File.WriteAllText to work with impersonation
        /// </summary>
        /// <param name="sPath"></param>
        /// <param name="sText"></param>
        /// <param name="oEncoding"></param>
        public static void FileWriteAllText(string sPath, string sText, System.Text.Encoding oEncoding)
        {
            Exception vbThrow = null;

            ImpersonationClass oImp = new ImpersonationClass(sPath);
            oImp.StartImpersonation();
            if (string.IsNullOrEmpty(sPath))
            {
                try { var ex1 = new Exception("No path specified"); ; try { LogError(ex1, string.Empty); } catch { } ; vbThrow = ex1; }
                catch { }

                try { if (oImp != null) oImp.Dispose(); } catch { }
                oImp = null;

                if (vbThrow != null) throw vbThrow;
            }
            else
            {
                try
                {
                    // The file is overwritten using the given encoding, including that encoding's
                    // preamble if it has one.
                    File.WriteAllText(sPath, sText, oEncoding);
                }
                catch (Exception exc)
                {
                    vbThrow = exc;
                }

                try { if (oImp != null) oImp.Dispose(); } catch { }
                oImp = null;

                if (vbThrow != null) throw vbThrow;
            }
        }
        /// <summary>
        /// Replacement for the File.AppendAllText to work with impersonation
        /// </summary>
        /// <param name="sPath"></param>
        /// <param name="sText"></param>
        public static void FileAppendAllText(string sPath, string sText)
        {
            // Appending follows the same impersonate, check, run, dispose and rethrow order as the
            // write wrappers.
            Exception vbThrow = null;

            ImpersonationClass oImp = new ImpersonationClass(sPath);
            oImp.StartImpersonation();
            if (string.IsNullOrEmpty(sPath))
            {
                try { var ex1 = new Exception("No path specified"); ; try { LogError(ex1, string.Empty); } catch { } ; vbThrow = ex1; }
                catch { }

                try { if (oImp != null) oImp.Dispose(); } catch { }
                oImp = null;

                if (vbThrow != null) throw vbThrow;
            }
            else
            {
                try
                {
                    // Creates the file if it does not exist and adds the text at the end; existing
                    // content is left unchanged.
                    File.AppendAllText(sPath, sText);
                }
                catch (Exception exc)
                {
                    vbThrow = exc;
                }

                try { if (oImp != null) oImp.Dispose(); } catch { }
                oImp = null;

                if (vbThrow != null) throw vbThrow;
            }
        }
        /// <summary>
        /// Replacement for the File.AppendAllText to work with impersonation
        /// </summary>
        /// <param name="sPath"></param>
        /// <param name="sText"></param>
        /// <param name="oEncoding"></param>
        public static void FileAppendAllText(string sPath, string sText, System.Text.Encoding oEncoding)
        {
            Exception vbThrow = null;

            ImpersonationClass oImp = new ImpersonationClass(sPath);
            oImp.StartImpersonation();
            if (string.IsNullOrEmpty(sPath))
            {
                try { var ex1 = new Exception("No path specified"); ; try { LogError(ex1, string.Empty); } catch { } ; vbThrow = ex1; }
                catch { }

                try { if (oImp != null) oImp.Dispose(); } catch { }
                oImp = null;

                if (vbThrow != null) throw vbThrow;
            }
            else
            {
                try
                {
                    // The encoding applies only to the appended text; content already in the file
                    // is not converted.
                    File.AppendAllText(sPath, sText, oEncoding);
                }
                catch (Exception exc)
                {
                    vbThrow = exc;
                }

                try { if (oImp != null) oImp.Dispose(); } catch { }
                oImp = null;

                if (vbThrow != null) throw vbThrow;
            }
        }
        /// <summary>
        /// Replacement for the File.WriteAllBytes to work with impersonation
        /// </summary>
        /// <param name="sPath"></param>
        /// <param name="oBytes"></param>
        public static void FileWriteAllBytes(string sPath, byte[] oBytes)
        {
            Exception vbThrow = null;

            ImpersonationClass oImp = new ImpersonationClass(sPath);
            oImp.StartImpersonation();
            if (string.IsNullOrEmpty(sPath))
            {
                try { var ex1 = new Exception("No path specified"); ; try { LogError(ex1, string.Empty); } catch { } ; vbThrow = ex1; }
                catch { }

                try { if (oImp != null) oImp.Dispose(); } catch { }
                oImp = null;

                if (vbThrow != null) throw vbThrow;
            }
            else
            {
                try
                {
                    // Replaces the whole file with the given bytes; a null array raises
                    // ArgumentNullException, which is captured and rethrown after disposal.
                    File.WriteAllBytes(sPath, oBytes);
                }
                catch (Exception exc)
                {
                    vbThrow = exc;
                }

                try { if (oImp != null) oImp.Dispose(); } catch { }
                oImp = null;

                if (vbThrow != null) throw vbThrow;
            }
        }
        /// <summary>
        /// Replacement for the File.GetAttributes to work with impersonation
        /// </summary>
        /// <param name="sPath"></param>
        public static System.IO.FileAttributes FileGetAttributes(string sPath)
        {
            Exception vbThrow = null;

            ImpersonationClass oImp = new ImpersonationClass(sPath);
            oImp.StartImpersonation();
            if (string.IsNullOrEmpty(sPath))
            {
                try { var ex1 = new Exception("No path specified"); ; try { LogError(ex1, string.Empty); } catch { } ; vbThrow = ex1; }
                catch { }

                try { if (oImp != null) oImp.Dispose(); } catch { }
                oImp = null;

                if (vbThrow != null) throw vbThrow;
                // Zero converts to a FileAttributes value with no flags set; it is reached only if
                // no exception was queued above.
                return 0;
            }
            else
            {
                // Starts at the no-flags value, but a failed lookup rethrows below, so callers
                // never receive this default as a result of a failure.
                System.IO.FileAttributes vbRetVal = default(System.IO.FileAttributes);
                try
                {
                    // File.GetAttributes also accepts a directory path and then reports the
                    // Directory flag.
                    vbRetVal = File.GetAttributes(sPath);
                }
                catch (Exception exc)
                {
                    vbThrow = exc;
                }

                try { if (oImp != null) oImp.Dispose(); } catch { }
                oImp = null;

                if (vbThrow != null) throw vbThrow;
                return vbRetVal;
            }
        }
        /// <summary>
        /// Replacement for the File.SetAttributes to work with impersonation
        /// </summary>
        /// <param name="sPath"></param>
        public static void FileSetAttributes(string sPath, System.IO.FileAttributes oAttributes)
        {
            Exception vbThrow = null;

            ImpersonationClass oImp = new ImpersonationClass(sPath);
            oImp.StartImpersonation();
            if (string.IsNullOrEmpty(sPath))
            {
                try { var ex1 = new Exception("No path specified"); ; try { LogError(ex1, string.Empty); } catch { } ; vbThrow = ex1; }
                catch { }

                try { if (oImp != null) oImp.Dispose(); } catch { }
                oImp = null;

                if (vbThrow != null) throw vbThrow;
            }
            else
            {
                try
                {
                    // File.SetAttributes replaces the full attribute set. To add one flag, combine
                    // it with the current value, for example FileSetAttributes(p,
                    // FileGetAttributes(p) | FileAttributes.ReadOnly).
                    File.SetAttributes(sPath, oAttributes);
                }
                catch (Exception exc)
                {
                    vbThrow = exc;
                }

                try { if (oImp != null) oImp.Dispose(); } catch { }
                oImp = null;

                if (vbThrow != null) throw vbThrow;
            }
        }
        /// <summary>
        /// Replacement for the FileLen() to work with impersonation
        /// </summary>
        /// <param name="sPath"></param>
        public static Int64 FileLength(string sPath)
        {
            Exception vbThrow = null;

            ImpersonationClass oImp = new ImpersonationClass(sPath);
            oImp.StartImpersonation();
            if (string.IsNullOrEmpty(sPath))
            {
                try { var ex1 = new Exception("No path specified"); ; try { LogError(ex1, string.Empty); } catch { } ; vbThrow = ex1; }
                catch { }

                try { if (oImp != null) oImp.Dispose(); } catch { }
                oImp = null;

                if (vbThrow != null) throw vbThrow;
                // An empty path yields 0 only if no exception was queued; otherwise the logged
                // exception is thrown first.
                return 0;
            }
            else
            {
                Int64 vbRetVal = 0;
                try
                {
                    // FileInfo.Length gives the size in bytes and throws FileNotFoundException for
                    // a missing file or a directory; that exception is rethrown after disposal.
                    vbRetVal = (new System.IO.FileInfo(sPath)).Length;
                }
                catch (Exception exc)
                {
                    vbThrow = exc;
                }

                try { if (oImp != null) oImp.Dispose(); } catch { }
                oImp = null;

                if (vbThrow != null) throw vbThrow;
                return vbRetVal;
            }
        }
        /// <summary>
        /// Replacement for the File.GetCreationTime to work with impersonation and Azure
        /// </summary>
        /// <param name="sPath"></param>
        public static System.DateTime FileGetCreationTime(Int32 nSourceMatterUniqueID, Int32 nSourceTrackreference, Int32 nSourceVersion, string sPath)
        {
            // Locates a tracked document through a stored procedure before choosing a source for
            // its creation time. Lookup failures fall back to the path, or return
            // DateTime.MinValue when no data connection is available. Non-folder rows with Azure
            // storage enabled are read from blob storage, and everything else goes to the path
            // overload.
            bool bIsPreviousVersion = false;
            string sFileName = string.Empty;
            var sPath1 = string.Empty;
            string sType = string.Empty;

            // A zero track reference skips the database and Azure steps and goes straight to the
            // path-based overload at the end.
            if (nSourceTrackreference != 0)
            {
                // The two integer parameters carry the track reference and version into the stored
                // procedure call below.
                System.Data.OleDb.OleDbParameter[] colParametersForSPCall = { new System.Data.OleDb.OleDbParameter("TrackReference", System.Data.OleDb.OleDbType.Integer) { Value = nSourceTrackreference }, new System.Data.OleDb.OleDbParameter("Version", System.Data.OleDb.OleDbType.Integer) { Value = nSourceVersion } };
                {
                    KHData oKHD = null;
                    try
                    {
                        // A failure to obtain the data object is swallowed; a null result returns
                        // DateTime.MinValue without consulting the path.
                        oKHD = GetKHD();
                    }
                    catch
                    {
                    }

                    if (oKHD == null)
                        return DateTime.MinValue;

                    System.Data.DataSet oData = null;
                    try
                    {
                        // Query failures are swallowed, leaving oData null; sType then stays empty
                        // and control falls through to the path-based overload.
                        oData = oKHD.FillDataSetWithoutTransaction("[dbo].[ky_NETSPGetAzureDATInfo]", colParametersForSPCall, false);
                    }
                    catch
                    {
                    }

                    if (oData != null)
                    {
                        if (oData.Tables != null)
                            if (oData.Tables.Count > 0)
                                if (oData.Tables[0].Rows != null)
                                    if (oData.Tables[0].Rows.Count > 0)
                                    {
                                        // Only the first returned row is used, even if the
                                        // procedure returns more than one.
                                        var dr = (DataRow)oData.Tables[0].Rows[0];

                                        sPath1 = dr["FilePath"].ToString().Trim();
                                        // The caller's matter ID overrides the row's when it is
                                        // non-zero. For example, matter 120 with track 4567 builds
                                        // "120\4567", and a zero argument uses the MatterUniqueID
                                        // column instead.
                                        if (nSourceMatterUniqueID == 0)
                                            sFileName = dr["MatterUniqueID"].ToString().Trim() + "\\" + dr["TrackReference"].ToString().Trim();
                                        else
                                        {
                                            sFileName = nSourceMatterUniqueID.ToString().Trim() + "\\" + dr["TrackReference"].ToString().Trim();
                                        }

                                        sType = dr["Type"].ToString().Trim().ToLower();

                                        // A current row gets the stored file's extension, giving
                                        // "120\4567.docx" for a FilePath ending ".docx". A
                                        // previous version with RetrievedVersion 3 becomes
                                        // "120\4567_V3.docx" and is flagged for the versions
                                        // folder.
                                        if (Conversions.ToBoolean(dr["IsCurrent"]) == true)
                                            sFileName = sFileName + Path.GetExtension(sPath1);
                                        else
                                        {
                                            sFileName = sFileName + "_V" + dr["RetrievedVersion"].ToString().Trim() + Path.GetExtension(sPath1);
                                            bIsPreviousVersion = true;
                                        }

                                        dr = null;
                                    }

                        try
                        {
                            // The data set is disposed whenever one was returned, even if it had
                            // no rows.
                            oData.Dispose();
                        }
                        catch
                        {
                        }

                        oData = null;
                    }

                    try
                    {
                        // oKHD is non-null here because the null case returned earlier, so it is
                        // always disposed before the branching below.
                        oKHD.Dispose();
                    }
                    catch
                    {
                    }

                    oKHD = null;
                }

                // An empty type, meaning no row was read, skips both branches and reaches the
                // path-based fallback at the end.
                if (!string.IsNullOrEmpty(sType))
                    if (Operators.CompareString(sType, "fol", false) != 0)
                    {
                        // A non-folder row with blob storage disabled falls out of this block to
                        // the path-based call at the end.
                        if (Globals.UseAzureBlobStorage)
                        {
                            if (string.IsNullOrEmpty(sFileName))
                                return DateTime.MinValue;

                            // poResult is filled by GetDocumentFileTime through the ref argument
                            // and read afterwards to decide success.
                            AzureResult poResult = null;

                            DateTime dtebx;
                            // Previous versions are read from the versions folder and current
                            // documents from the client folder, matching the "_V" naming built
                            // above.
                            if (bIsPreviousVersion)
                                dtebx = AzureFunctions.GetDocumentFileTime(sFileName, Globals.AzureBlobStorageClientVersionsFolder, AzureFunctions.FileTimeValue.CreationTime, ref poResult);
                            else
                            {
                                dtebx = AzureFunctions.GetDocumentFileTime(sFileName, Globals.AzureBlobStorageClientFolder, AzureFunctions.FileTimeValue.CreationTime, ref poResult);
                            }

                            // Any non-success Azure code yields DateTime.MinValue instead of an
                            // exception, unlike the path-based wrappers, which rethrow.
                            if (poResult.ErrorCode == AzureResult.AzureResultCode.Success)
                                return dtebx;
                            else
                                return DateTime.MinValue;
                        }
                    }
                    else
                    {
                        // Folder-type rows are not looked up in blob storage; their creation time
                        // comes from the file system path.
                        return FileGetCreationTime(sPath);
                    }
            }

            // sPath is not checked here, so an empty path makes the overload log and throw its "No
            // path specified" exception.
            return FileGetCreationTime(sPath);
        }

        public static System.DateTime FileGetCreationTime(string sPath)
        {
            // This path-only overload also serves as the fallback for the ID-based one above.
            Exception vbThrow = null;

            ImpersonationClass oImp = new ImpersonationClass(sPath);
            oImp.StartImpersonation();
            if (string.IsNullOrEmpty(sPath))
            {
                try { var ex1 = new Exception("No path specified"); ; try { LogError(ex1, string.Empty); } catch { } ; vbThrow = ex1; }
                catch { }

                try { if (oImp != null) oImp.Dispose(); } catch { }
                oImp = null;

                if (vbThrow != null) throw vbThrow;
                // DateTime.MinValue for an empty path is reached only if no exception was queued.
                return DateTime.MinValue;
            }
            else
            {
                System.DateTime vbRetVal = default(System.DateTime);
                try
                {
                    // File.GetCreationTime returns local time; for a path that does not exist it
                    // returns a fixed earliest file time instead of throwing.
                    vbRetVal = File.GetCreationTime(sPath);
                }
                catch (Exception exc)
                {
                    vbThrow = exc;
                }

                try { if (oImp != null) oImp.Dispose(); } catch { }
                oImp = null;

                if (vbThrow != null) throw vbThrow;
                return vbRetVal;
            }
        }

        public static System.DateTime FileGetCreationTimeUtc(string sPath)
        {
            Exception vbThrow = null;

            ImpersonationClass oImp = new ImpersonationClass(sPath);
            oImp.StartImpersonation();
            if (string.IsNullOrEmpty(sPath))
            {
                try { var ex1 = new Exception("No path specified"); ; try { LogError(ex1, string.Empty); } catch { } ; vbThrow = ex1; }
                catch { }

                try { if (oImp != null) oImp.Dispose(); } catch { }
                oImp = null;

                if (vbThrow != null) throw vbThrow;
                return DateTime.MinValue;
            }
            else
            {
                System.DateTime vbRetVal = default(System.DateTime);
                try
                {
                    // Same as the local-time wrapper, but the value, including the missing-file
                    // result, is in UTC.
                    vbRetVal = File.GetCreationTimeUtc(sPath);
                }
                catch (Exception exc)
                {
                    vbThrow = exc;
                }

                try { if (oImp != null) oImp.Dispose(); } catch { }
                oImp = null;

                if (vbThrow != null) throw vbThrow;
                return vbRetVal;
            }
        }
        /// <summary>
        /// Replacement for the File.SetCreationTime to work with impersonation
        /// </summary>
        /// <param name="sPath"></param>
        public static void FileSetCreationTime(string sPath, System.DateTime oDate)
        {
            Exception vbThrow = null;

            ImpersonationClass oImp = new ImpersonationClass(sPath);
            oImp.StartImpersonation();
            if (string.IsNullOrEmpty(sPath))
            {
                try { var ex1 = new Exception("No path specified"); ; try { LogError(ex1, string.Empty); } catch { } ; vbThrow = ex1; }
                catch { }

                try { if (oImp != null) oImp.Dispose(); } catch { }
                oImp = null;

                if (vbThrow != null) throw vbThrow;
            }
            else
            {
                try
                {
                    // oDate is treated as local time; a missing file raises an exception that is
                    // captured and rethrown after disposal.
                    File.SetCreationTime(sPath, oDate);
                }
                catch (Exception exc)
                {
                    vbThrow = exc;
                }

                try { if (oImp != null) oImp.Dispose(); } catch { }
                oImp = null;

                if (vbThrow != null) throw vbThrow;
            }
        }
        /// <summary>
        /// Replacement for the File.SetCreationTimeUtc to work with impersonation
        /// </summary>
        /// <param name="sPath"></param>
        public static void FileSetCreationTimeUtc(string sPath, System.DateTime oDate)
        {
            Exception vbThrow = null;

            ImpersonationClass oImp = new ImpersonationClass(sPath);
            oImp.StartImpersonation();
            if (string.IsNullOrEmpty(sPath))
            {
                try { var ex1 = new Exception("No path specified"); ; try { LogError(ex1, string.Empty); } catch { } ; vbThrow = ex1; }
                catch { }

                try { if (oImp != null) oImp.Dispose(); } catch { }
                oImp = null;

                if (vbThrow != null) throw vbThrow;
            }
            else
            {
                try
                {
                    // oDate is treated as UTC here, so callers should pass a UTC value to get the
                    // same stored time as the local-time setter.
                    File.SetCreationTimeUtc(sPath, oDate);
                }
                catch (Exception exc)
                {
                    vbThrow = exc;
                }

                try { if (oImp != null) oImp.Dispose(); } catch { }
                oImp = null;

                if (vbThrow != null) throw vbThrow;
            }
        }
    }
}
