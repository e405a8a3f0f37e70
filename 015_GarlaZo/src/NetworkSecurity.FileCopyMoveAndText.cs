/*
 * Copies a file by reading the whole source into a byte array under one impersonation context,
 * then switching to a second context to write that array to the target. The write is retried up to
 * three times, and the target's length is checked before the method returns. Each side either
 * starts the ImpersonationClass built from its own path or, when its AsCDUser flag is set, logs on
 * with the class's client-documents credentials. The short overloads forward with fixed flags, and
 * FileMove chains a copy with deletion of the source. FileText pulls plain text from a document
 * through the dtSearch file converter, cuts trailing labelled lines, and can fall back to
 * GetDocumentTextExternally when nothing usable comes back.
 */
using System;
using System.Threading;
using System.IO;
using System.Data.SqlClient;
using System.Linq;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;



namespace GarlaZo {
  public partial class NetworkSecurity {  

    /// <summary>
    /// Full copy routine. Source and target must be non-empty, and the source must yield at least
    /// one byte, or an exception is thrown. bLogError sends each failure to LogError before it is
    /// rethrown. bMustThrowError decides whether open and write failures in the retry loop are kept
    /// and rethrown. When an AsCDUser flag is set and that side's credential reports
    /// MustImpersonate, the method returns at once with nothing written and no exception.
    /// </summary>
    internal static void FileCopy(string sSource, bool bSourceAsCDUser, string sTarget, bool bTargetAsCDUser, bool bOverwrite, bool bLogError, bool bMustThrowError) {
      Exception oTempErr = null;
      byte[] aSourceBytes = new byte[] { };

      // Both credential objects are built up front so that every exit path below can dispose
      // whichever ones are still set.
      var oSourceCredential = new ImpersonationClass(sSource);
      var oTargetCredential = new ImpersonationClass(sTarget);

      if (bSourceAsCDUser) {
        // Client-documents logon is used only when the path-based credential does not itself
        // require impersonation; otherwise the copy is abandoned silently.
        if (oSourceCredential.MustImpersonate)
          return;
        else {
          // Replaces the path-based credential with a path-less one and logs on with the shared
          // client-documents user, domain and password.
          oSourceCredential = new ImpersonationClass(string.Empty);
          oSourceCredential.StartImpersonation(ClientDocumentsSecurityUser, ClientDocumentsSecurityDomain, ClientDocumentsSecurityPassword);
        }
      }
      else {
        oSourceCredential.StartImpersonation();
      }

      // The empty-source check runs after impersonation has started. oTempErr is always set in
      // this branch, so it always ends in a throw once both credentials are disposed.
      if (string.IsNullOrEmpty(sSource)) {
        try {
          Exception oNoSourceErr = new Exception("No Source specified");
          oTempErr = oNoSourceErr;
          if (bLogError)
            LogError(oNoSourceErr, string.Empty);
        }
        catch (Exception ex) {
          // Each catch of this form records the exception in the Visual Basic Err state and clears
          // it at once, so the exception is swallowed and execution continues.
          ProjectData.SetProjectError(ex);
          ProjectData.ClearProjectError();
        }
        if (oSourceCredential != null) {
          try {
            oSourceCredential.Dispose();
          }
          catch (Exception ex) {
            ProjectData.SetProjectError(ex);
            ProjectData.ClearProjectError();
          }
          oSourceCredential = null;
        }
        if (oTargetCredential != null) {
          try {
            oTargetCredential.Dispose();
          }
          catch (Exception ex) {
            ProjectData.SetProjectError(ex);
            ProjectData.ClearProjectError();
          }
          oTargetCredential = null;
        }
        if (oTempErr != null)
          throw oTempErr;
      } else {
        try {
          FileStream oSourceStream = null;
          BinaryReader oSourceReader = null;
          FileInfo oSourceInfo = null;
          int iLength = 0;
          try {
            // A FileInfo constructor failure is swallowed and leaves the length at 0, which routes
            // the read to the fallback further down.
            oSourceInfo = new FileInfo(sSource);
          }
          catch (Exception ex) {
            ProjectData.SetProjectError(ex);
            ProjectData.ClearProjectError();
          }
          if (oSourceInfo != null)
            iLength = checked((int)oSourceInfo.Length);
          // A zero length leaves the array empty. The ReadAllBytes fallback and the empty-array
          // check later then decide whether the copy can go on.
          if (iLength == 0) {
            aSourceBytes = new byte[0];
          }
          else {
            try {
              // FileShare.ReadWrite lets the read open a file that other processes still hold open
              // for writing. An open failure is swallowed, leaving the array empty for the later
              // fallback.
              oSourceStream = new FileStream(sSource, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            }
            catch (Exception ex) {
              ProjectData.SetProjectError(ex);
              ProjectData.ClearProjectError();
            }
            if (oSourceStream != null) {
              try {
                oSourceReader = new BinaryReader(oSourceStream);
              }
              catch (Exception ex) {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
              }
              if (oSourceReader != null) {
                try {
                  // ReadBytes returns fewer bytes than requested if the file shrank after its
                  // length was taken. A read error resets the array to empty so that the fallback
                  // read is tried.
                  aSourceBytes = oSourceReader.ReadBytes(iLength);
                }
                catch (Exception ex) {
                  ProjectData.SetProjectError(ex);
                  aSourceBytes = new byte[0];
                  ProjectData.ClearProjectError();
                }
              }
            }
          }
          // Closing the BinaryReader also closes the FileStream under it, so the stream's own
          // Close and Dispose that follow have nothing further to release.
          if (oSourceReader != null) {
            try {
              oSourceReader.Close();
            }
            catch (Exception ex) {
              ProjectData.SetProjectError(ex);
              ProjectData.ClearProjectError();
            }
            try {
              oSourceReader.Dispose();
            }
            catch (Exception ex) {
              ProjectData.SetProjectError(ex);
              ProjectData.ClearProjectError();
            }
            oSourceReader = null;
          }
          if (oSourceStream != null) {
            try {
              oSourceStream.Close();
            }
            catch (Exception ex) {
              ProjectData.SetProjectError(ex);
              ProjectData.ClearProjectError();
            }
            try {
              oSourceStream.Dispose();
            }
            catch (Exception ex) {
              ProjectData.SetProjectError(ex);
              ProjectData.ClearProjectError();
            }
            oSourceStream = null;
          }
          oSourceInfo = null;
        }
        catch (Exception ex) {
          // Any failure in the read block, including the overflow and missing-file cases, is
          // logged with context. Both credentials are disposed, and the exception is rethrown,
          // because oTempErr is always set here.
          ProjectData.SetProjectError(ex);
          Exception oReadErr = ex;

          try {
            oTempErr = oReadErr;
            if (bLogError)
              LogError(oReadErr, "trying to read source file");
          }
          catch (Exception exInner) {
            ProjectData.SetProjectError(exInner);
            ProjectData.ClearProjectError();
          }
          if (oSourceCredential != null) {
            try {
              oSourceCredential.Dispose();
            }
            catch (Exception exInner) {
              ProjectData.SetProjectError(exInner);
              ProjectData.ClearProjectError();
            }
            oSourceCredential = null;
          }
          if (oTargetCredential != null) {
            try {
              oTargetCredential.Dispose();
            }
            catch (Exception exInner) {
              ProjectData.SetProjectError(exInner);
              ProjectData.ClearProjectError();
            }
            oTargetCredential = null;
          }
          if (oTempErr != null)
            throw oTempErr;
          ProjectData.ClearProjectError();
        }

        // The source credential is released once the bytes are in memory, before the target
        // credential is started.
        if (oSourceCredential != null) {
          try {
            oSourceCredential.Dispose();
          }
          catch (Exception ex) {
            ProjectData.SetProjectError(ex);
            ProjectData.ClearProjectError();
          }
          oSourceCredential = null;
        }

        if (bTargetAsCDUser) {
          // Same silent early return as on the source side. At this point the source has already
          // been read, but nothing has been written.
          if (oTargetCredential.MustImpersonate)
            return;
          else {
            oTargetCredential = new ImpersonationClass(string.Empty);
            oTargetCredential.StartImpersonation(ClientDocumentsSecurityUser, ClientDocumentsSecurityDomain, ClientDocumentsSecurityPassword);
          }
        }
        else {
          oTargetCredential.StartImpersonation();
        }

        // A missing target path is handled like a missing source path: logged, both credentials
        // disposed, always thrown.
        if (string.IsNullOrEmpty(sTarget)) {
          try {
            Exception oNoTargetErr = new Exception("No Target specified");
            oTempErr = oNoTargetErr;
            if (bLogError)
              LogError(oNoTargetErr, string.Empty);
          }
          catch (Exception ex) {
            ProjectData.SetProjectError(ex);
            ProjectData.ClearProjectError();
          }
          if (oSourceCredential != null) {
            try {
              oSourceCredential.Dispose();
            }
            catch (Exception ex) {
              ProjectData.SetProjectError(ex);
              ProjectData.ClearProjectError();
            }
            oSourceCredential = null;
          }
          if (oTargetCredential != null) {
            try {
              oTargetCredential.Dispose();
            }
            catch (Exception ex) {
              ProjectData.SetProjectError(ex);
              ProjectData.ClearProjectError();
            }
            oTargetCredential = null;
          }
          if (oTempErr != null)
            throw oTempErr;
        } else {
          bool gotAlready = false;
          // When the streamed read produced nothing, the source is read again with
          // File.ReadAllBytes under the target's context. A failure here disposes the target
          // credential and rethrows without logging.
          if (aSourceBytes.Length == 0) {
            try {
              aSourceBytes = File.ReadAllBytes(sSource);
            }
            catch (Exception ex) {
              ProjectData.SetProjectError(ex);
              Exception err = ex;
              aSourceBytes = new byte[0];
              if (oTargetCredential != null) {
                try {
                  oTargetCredential.Dispose();
                }
                catch (Exception exInner) {
                  ProjectData.SetProjectError(exInner);
                  ProjectData.ClearProjectError();
                }
                oTargetCredential = null;
              }
              throw err;
            }
          }

          // An empty array after both reads is treated as unreadable. A genuinely zero-byte source
          // file is therefore rejected with "Unable to read from Source file" rather than copied.
          if (aSourceBytes.Length == 0) {
            if (oSourceCredential != null) {
              try {
                oSourceCredential.Dispose();
              }
              catch (Exception ex) {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
              }
              oSourceCredential = null;
            }
            if (oTargetCredential != null) {
              try {
                oTargetCredential.Dispose();
              }
              catch (Exception ex) {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
              }
              oTargetCredential = null;
            }
            throw new Exception("Unable to read from Source file");
          }

          try {
            // If the existence check fails, the error is logged, both credentials are disposed,
            // and the error is rethrown.
            gotAlready = File.Exists(sTarget);
          }
          catch (Exception ex) {
            ProjectData.SetProjectError(ex);
            Exception err = ex;
            try {
              oTempErr = err;
              if (bLogError)
                LogError(err, string.Empty);
            }
            catch (Exception exInner) {
              ProjectData.SetProjectError(exInner);
              ProjectData.ClearProjectError();
            }
            if (oSourceCredential != null) {
              try {
                oSourceCredential.Dispose();
              }
              catch (Exception exInner) {
                ProjectData.SetProjectError(exInner);
                ProjectData.ClearProjectError();
              }
              oSourceCredential = null;
            }
            if (oTargetCredential != null) {
              try {
                oTargetCredential.Dispose();
              }
              catch (Exception exInner) {
                ProjectData.SetProjectError(exInner);
                ProjectData.ClearProjectError();
              }
              oTargetCredential = null;
            }
            if (oTempErr != null)
              throw oTempErr;
            ProjectData.ClearProjectError(); return;
          }

          if (gotAlready) {
            // An existing target without bOverwrite is refused with "Target File Already Exists".
            // This exception is not passed to LogError.
            if (!bOverwrite) {
              if (oSourceCredential != null) {
                try {
                  oSourceCredential.Dispose();
                }
                catch (Exception ex) {
                  ProjectData.SetProjectError(ex);
                  ProjectData.ClearProjectError();
                }
                oSourceCredential = null;
              }
              if (oTargetCredential != null) {
                try {
                  oTargetCredential.Dispose();
                }
                catch (Exception ex) {
                  ProjectData.SetProjectError(ex);
                  ProjectData.ClearProjectError();
                }
                oTargetCredential = null;
              }
              throw new Exception("Target File Already Exists");
            }
            if (bOverwrite) {
              try {
                // The old target is removed first because the later OpenOrCreate does not
                // truncate. Without the delete, a shorter source would leave the old file's tail
                // behind, and the length check would then fail.
                DeleteFileHard(sTarget);
              }
              catch (Exception ex) {
                ProjectData.SetProjectError(ex);
                Exception oDeleteErr = ex;
                try {
                  oTempErr = oDeleteErr;
                  if (bLogError)
                    LogError(oDeleteErr, string.Empty);
                }
                catch (Exception exInner) {
                  ProjectData.SetProjectError(exInner);
                  ProjectData.ClearProjectError();
                }
                if (oSourceCredential != null) {
                  try {
                    oSourceCredential.Dispose();
                  }
                  catch (Exception exInner) {
                    ProjectData.SetProjectError(exInner);
                    ProjectData.ClearProjectError();
                  }
                  oSourceCredential = null;
                }
                if (oTargetCredential != null) {
                  try {
                    oTargetCredential.Dispose();
                  }
                  catch (Exception exInner) {
                    ProjectData.SetProjectError(exInner);
                    ProjectData.ClearProjectError();
                  }
                  oTargetCredential = null;
                }
                if (oTempErr != null)
                  throw oTempErr;
                ProjectData.ClearProjectError(); return;
              }
            }
          }

          try {
            // Up to three open-and-write attempts, pausing 50 ms after each failed one. Three
            // failures add about 150 ms of sleeping before the method moves on to verification.
            int iFailsLeft = 3;
            while (iFailsLeft > 0) {
              bool bSuccess = false;
              FileStream oTargetStream = null;
              try {
                // OpenOrCreate with FileShare.ReadWrite creates the target, or reopens one that
                // appeared since the delete, and writes from offset 0.
                oTargetStream = File.Open(sTarget, FileMode.OpenOrCreate, FileAccess.Write, FileShare.ReadWrite);
                bSuccess = true;
                // A successful open clears any error kept from an earlier failed attempt, so only
                // the last attempt's error can survive the loop.
                oTempErr = null;
              }
              catch (Exception ex) {
                ProjectData.SetProjectError(ex);
                Exception err = ex;
                // When bMustThrowError is false, open and write errors are dropped. After three
                // failures the method falls through to the verification step, which reports a
                // missing or incomplete target as "File was not copied successfully".
                if (bMustThrowError)
                  oTempErr = err;
                ProjectData.ClearProjectError();
              }
              if (oTargetStream != null) {
                try {
                  // The whole array is written in a single call. A retry after a partial write
                  // rewrites from the start of the same file.
                  oTargetStream.Write(aSourceBytes, 0, aSourceBytes.Length);
                  oTempErr = null;
                }
                catch (Exception ex) {
                  ProjectData.SetProjectError(ex);
                  Exception err = ex;
                  if (bMustThrowError)
                    oTempErr = err;
                  // A failed write marks the attempt as unsuccessful so the loop retries, even
                  // though the stream was opened.
                  bSuccess = false;
                  ProjectData.ClearProjectError();
                }
                try {
                  oTargetStream.Close();
                }
                catch (Exception ex) {
                  ProjectData.SetProjectError(ex);
                  ProjectData.ClearProjectError();
                }
                try {
                  oTargetStream.Dispose();
                }
                catch (Exception ex) {
                  ProjectData.SetProjectError(ex);
                  ProjectData.ClearProjectError();
                }
                oTargetStream = null;
              }
              if (bSuccess) {
                break;
              }
              iFailsLeft = checked(iFailsLeft - 1);
              System.Threading.Thread.Sleep(50);
            }
          }
          catch (Exception ex) {
            // A failure outside the per-attempt handlers is logged with both paths in the message.
            // If that logging itself throws, it is logged once more without context, and then the
            // error is rethrown.
            ProjectData.SetProjectError(ex);
            Exception err = ex;
            oTempErr = err;
            try {
              if (bLogError)
                LogError(err, "File Copy Error: - " + sSource + " to " + sTarget);
            }
            catch (Exception exInner) {
              ProjectData.SetProjectError(exInner);
              try {
                if (bLogError)
                  LogError(err, string.Empty);
              }
              catch (Exception exInnermost) {
                ProjectData.SetProjectError(exInnermost);
                ProjectData.ClearProjectError();
              }
              ProjectData.ClearProjectError();
            }
            if (oSourceCredential != null) {
              try {
                oSourceCredential.Dispose();
              }
              catch (Exception exInner) {
                ProjectData.SetProjectError(exInner);
                ProjectData.ClearProjectError();
              }
              oSourceCredential = null;
            }
            if (oTargetCredential != null) {
              try {
                oTargetCredential.Dispose();
              }
              catch (Exception exInner) {
                ProjectData.SetProjectError(exInner);
                ProjectData.ClearProjectError();
              }
              oTargetCredential = null;
            }
            if (oTempErr != null)
              throw oTempErr;
            ProjectData.ClearProjectError(); return;
          }

          // This verifies the result. A missing target or a target whose length differs from the
          // source counts as a failed copy, and such a target is deleted first so that no empty or
          // incomplete file is left behind.
          try {
            if (!File.Exists(sTarget))
              throw new Exception("File was not copied successfully");
            // The target's length is compared with the number of bytes held in memory. For
            // example, a 1000-byte source that left a 512-byte target gets the target deleted and
            // reported as not copied.
            if (FileLength(sTarget) != aSourceBytes.Length) {
              try {
                DeleteFileHard(sTarget);
              }
              catch (Exception ex) {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
              }
              throw new Exception("File was not copied successfully");
            }
          }
          catch (Exception ex) {
            ProjectData.SetProjectError(ex);
            Exception err = ex;
            // An earlier open or write error, kept when bMustThrowError is true, takes priority
            // over the generic verification message.
            if (oTempErr == null)
              oTempErr = err;
            ProjectData.ClearProjectError();
          }

          if (oSourceCredential != null) {
            try {
              oSourceCredential.Dispose();
            }
            catch (Exception ex) {
              ProjectData.SetProjectError(ex);
              ProjectData.ClearProjectError();
            }
            oSourceCredential = null;
          }
          if (oTargetCredential != null) {
            try {
              oTargetCredential.Dispose();
            }
            catch (Exception ex) {
              ProjectData.SetProjectError(ex);
              ProjectData.ClearProjectError();
            }
            oTargetCredential = null;
          }

          // Reached after both credentials are released, so a failure never leaves an
          // impersonation open on this path.
          if (oTempErr != null)
            throw oTempErr;
        }
      }
    }

    /// <summary>
    /// Forwards the two impersonation flags with logging turned on to the six-argument overload.
    /// </summary>
    internal static void FileCopy(string sSource, bool bSourceAsCDUser, string sTarget, bool bTargetAsCDUser, bool bOverwrite) {
      FileCopy(sSource, bSourceAsCDUser, sTarget, bTargetAsCDUser, bOverwrite, true);
    }

    /// <summary>
    /// Copies without either side using the client-documents logon.
    /// </summary>
    public static void FileCopy(string sSource, string sTarget, bool bOverwrite, bool bLogError) {
      FileCopy(sSource, false, sTarget, false, bOverwrite, bLogError);
    }
    public static void FileCopy(string sSource, string sTarget, bool bOverwrite, TimeSpan oTimeout, bool bLogError) {
      FileCopy(sSource, false, sTarget, false, bOverwrite, oTimeout, bLogError);
    }
    public static void FileCopy(string sSource, string sTarget, bool bOverwrite) {
      FileCopy(sSource, false, sTarget, false, bOverwrite, true);
    }
    public static void FileCopyWithError(string sSource, string sTarget, bool bOverwrite) {
      // Calls the full routine with logging on and bMustThrowError true, so open and write
      // exceptions from the retry loop are rethrown instead of being replaced by the verification
      // message.
      FileCopy(sSource, false, sTarget, false, bOverwrite, true, true);
    }
    public static void LargeFileCopy(string sSource, string sTarget, bool bOverwrite) {
      LargeFileCopy(sSource, false, sTarget, false, bOverwrite, true);
    }
    /// <summary>
    /// Copies without overwriting, so an existing target raises an exception.
    /// </summary>
    public static void FileCopy(string sSource, string sTarget) {
      FileCopy(sSource, sTarget, false);
    }
    public static void LargeFileCopy(string sSource, string sTarget) {
      LargeFileCopy(sSource, sTarget, false);
    }
    /// <summary>
    /// Overwrites the target, then deletes the source. The delete runs only if the copy returns
    /// without throwing, so a failed copy leaves the source in place.
    /// </summary>
    public static void FileMove(string sSource, string sTarget) {
      FileCopy(sSource, sTarget, true);
      DeleteFileHard(sSource);
    }
    /// <summary>
    /// Same as the two-argument form with bWithPrompt true, so empty results go on to the external
    /// text fallback.
    /// </summary>
    public static string FileText(string sSource) {
      return FileText(sSource, true);
    }
    /// <summary>
    /// Returns the document's text with trailing labelled lines removed. It returns an empty string
    /// for listed media types or on any converter failure, unless bWithPrompt brings in text from
    /// GetDocumentTextExternally.
    /// </summary>
    public static string FileText(string sSource, bool bWithPrompt) {
      dtSearch.Engine.FileConverter oConverter = null;
      string result;

      string sText = string.Empty;
      int iPos = -1;
      string sExtension = string.Empty;

      // A null path makes ToUpper throw. The exception is swallowed and the extension stays empty,
      // so the default converter branch handles it.
      try { sExtension = Path.GetExtension(sSource).ToUpper(); } catch (Exception ex) { ProjectData.SetProjectError(ex); ProjectData.ClearProjectError(); }
      string sExtensionKey = sExtension;
      // Matching is on the uppercased extension, so ".jpg" and ".JPG" both skip conversion and
      // produce empty text.
      switch (sExtensionKey) {
        case ".JPG":
        case ".JPEG":
        case ".JPE":
        case ".BMP":
        case ".PNG":
        case ".GIF":
        case ".TIF":
        case ".TIFF":
        case ".AVI":
        case ".WMV":
        case ".MOV":
        case ".MP4":
        case ".MP3":
        case ".MP2":
        case ".OGG":
        case ".FLAC":
        case ".WAV":
        case ".MPG":
        case ".MPEG":
        case ".3GP":
        case ".SWF":
        case ".FLV": {
            sText = string.Empty;
            break;
          }
        default: {
            try {
              // The converter writes UTF-8 output into OutputString instead of a file. It is
              // disposed in the finally block whether or not Execute succeeds.
              oConverter = new dtSearch.Engine.FileConverter();
              dtSearch.Engine.FileConverter  oConverterRef = oConverter;
              oConverterRef.InputFile = sSource;
              oConverterRef.OutputFormat = dtSearch.Engine.OutputFormats.itUTF8;
              oConverterRef.OutputToString = true;
              oConverterRef.OutputStringMaxSize = 0;
              oConverterRef.Execute();
              sText = oConverterRef.OutputString;
              // Each cut keeps the text before the first match and applies to the already
              // shortened text. The form-feed variant is tried before the plain CRLF one. Cuts run
              // in this order: CreationDate, then Author, then Creator.
              iPos = sText.IndexOf("\r\n\fCreationDate: \t");
              if (iPos > -1) sText = sText.Substring(0, iPos);
              else {
                iPos = sText.IndexOf("\r\nCreationDate: \t");
                if (iPos > -1) sText = sText.Substring(0, iPos);
              }
              iPos = sText.IndexOf("\r\n\fAuthor: \t");
              if (iPos > -1) sText = sText.Substring(0, iPos);
              else {
                iPos = sText.IndexOf("\r\nAuthor: \t");
                if (iPos > -1) sText = sText.Substring(0, iPos);
              }
              iPos = sText.IndexOf("\r\n\fCreator: \t");
              if (iPos > -1) sText = sText.Substring(0, iPos);
              else {
                iPos = sText.IndexOf("\r\nCreator: \t");
                if (iPos > -1) sText = sText.Substring(0, iPos);
              }
              // The Filename cut applies only when fewer than 256 characters remain from the
              // match. For example, in 1000 characters a match at 900 leaves 100 and is cut, while
              // a match at 500 leaves 500 and is kept. If the form-feed variant matches but fails
              // the limit, the plain variant is not tried.
              iPos = sText.IndexOf("\r\n\fFilename: ");
              if (iPos > -1) {
                if (checked(sText.Length - iPos) < 256) sText = sText.Substring(0, iPos);
              }
              else {
                iPos = sText.IndexOf("\r\nFilename: ");
                if (iPos > -1 && checked(sText.Length - iPos) < 256) sText = sText.Substring(0, iPos);
              }

              // Removes the whitespace left around the text after the cuts.
              sText = sText.Trim();

              while (sText.Length > 0) {
                if (Operators.CompareString(sText.Substring(checked(sText.Length - 1), 1), "\n", false) == 0)
                  sText = sText.Substring(0, checked(sText.Length - 1));
                else {
                  if (Operators.CompareString(sText.Substring(checked(sText.Length - 1), 1), "\r", false) == 0)
                    sText = sText.Substring(0, checked(sText.Length - 1));
                  else {
                    if (Operators.CompareString(sText.Substring(checked(sText.Length - 1), 1), "\f", false) == 0)
                      sText = sText.Substring(0, checked(sText.Length - 1));
                    else {
                      break;
                    }
                  }
                }
              }
              sText = sText.Trim();
              oConverterRef = null;
            } catch (Exception ex) {
              // Any converter or string failure yields empty text rather than an exception, which
              // can then trigger the external fallback below.
              ProjectData.SetProjectError(ex);
              sText = string.Empty;
              ProjectData.ClearProjectError();
            } finally {
              try {
                if (oConverter != null)
                  oConverter.Dispose();
              } catch (Exception ex) {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
              }
            }
            break;
          }
      }


      // Empty text from either branch, media files included, is handed to
      // GetDocumentTextExternally only when bWithPrompt is true. That call can replace the text
      // through the ref argument.
      if (string.IsNullOrEmpty(sText)) {
        if (bWithPrompt) {
          GetDocumentTextExternally( sSource, ref sText );
        }
      }

      result = sText;
      return result;
    }
  }
} 
