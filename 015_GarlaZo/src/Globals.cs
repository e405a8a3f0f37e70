/*
 * Holds process-wide static helpers and cached settings for file paths and storage. It converts
 * drive-letter paths to UNC form, creates and empties folder trees, and builds a per-program temp
 * folder under local application data. It also reads configuration and database settings lazily.
 * Most getters load a value once, keep it in a static field and return that field afterwards,
 * while setters update both the field and the configuration store. Database work goes through a
 * KHData object from NetworkSecurity.GetKHD that each method disposes itself, and most failures
 * are caught and turned into a default, an empty string or false rather than thrown.
 */
namespace GarlaZo
{
    using Microsoft.VisualBasic;
    using Microsoft.VisualBasic.CompilerServices;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.OleDb;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Text;
    using KHCommonControls;

    /// <summary>
    /// All members are static, so the cached fields below are shared by every caller in the process
    /// and are read and written without any locking.
    /// </summary>
    internal class Globals
    {
        /// <summary>
        /// Null means not read yet; the DocumentNamingMethod getter fills it on first use.
        /// </summary>
        private static string msDocumentNamingMethod;
        /// <summary>
        /// Empty means not built yet or the last attempt failed; only a successful build is stored
        /// here.
        /// </summary>
        private static string msEvlavelTempFolderPath = string.Empty;
        /// <summary>
        /// Empty means not loaded; the MatterLabel getter reloads whenever it finds this empty.
        /// </summary>
        private static string msMatterLabel = string.Empty;
        /// <summary>
        /// ANSI WNetGetConnection from mpr.dll. VBByRefStr passes both strings as writable buffers,
        /// so the caller must pre-size lpszRemoteName and pass its length in cbRemoteName
        /// (GetUNCPath uses 160 spaces); a return of 0 means success.
        /// </summary>
        [DllImport("mpr.dll", EntryPoint="WNetGetConnectionA", ExactSpelling=true, CharSet=CharSet.Ansi, SetLastError=true)]
        private static extern int WNetGetConnection([MarshalAs(UnmanagedType.VBByRefStr)] ref string lpszLocalName, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpszRemoteName, ref int cbRemoteName);
        /// <summary>
        /// Tri-state cache: 0 not read yet, 1 true, 2 false. The getter sets 2 before its lookup,
        /// so a failed lookup also counts as false and is not repeated.
        /// </summary>
        private static int mnMakeFileReadonlyWhenComplete = 0;
        /// <summary>
        /// Same tri-state as above (0 unread, 1 true, 2 false) for UseAzureBlobStorage.
        /// </summary>
        private static int mnUseAzureBlobStorage = 0;
        /// <summary>
        /// Null means not loaded; an empty string means loaded but missing, incomplete or not
        /// decryptable.
        /// </summary>
        private static string msAzureBlobStorageAccountKey = null;
        private static string msAzureBlobStorageAccountName = null;
        /// <summary>
        /// Null until first read; this and the two folder fields below fall back to fixed container
        /// names when configuration has nothing.
        /// </summary>
        private static string msAzureBlobStorageBriefMirrors = null;
        private static string msAzureBlobStorageClientFolder = null;
        private static string msAzureBlobStorageClientVersionsFolder = null;
        private static string msAzureBlobStorageTemplatesFolder = null;
        /// <summary>
        /// Null until the SiteGuid getter first runs.
        /// </summary>
        private static string msSiteGuid = null;
        /// <summary>
        /// Set only through IsAzureDatabase; GetUTCTime reads it to decide whether to convert
        /// times.
        /// </summary>
        private static bool mbIsAzureDatabase = false;
        /// <summary>
        /// Maps a lowercase drive root to a UNC prefix that ends in a backslash, e.g. "x:\" to
        /// "\\srv\share\". GetUNCPath appends everything after the first three characters of the
        /// input, so "x:\docs\a.txt" becomes "\\srv\share\docs\a.txt".
        /// </summary>
        private static Dictionary<string, string> moUNCDrives = new Dictionary<string, string>();

        /// <summary>
        /// Makes sure every folder level of a path exists, working on its UNC form. It returns
        /// false for null, empty or under-3-character input, or when any level cannot be checked or
        /// created, and true otherwise.
        /// </summary>
        public static bool CheckAndCreatePath(string sPath)
        {
            bool result;
            if (string.IsNullOrEmpty(sPath))
            {
                return false;
            }
            // A bare drive such as "c:" is rejected here, which also keeps GetUNCPath's
            // three-character drive-root slice in range.
            if (sPath.Length < 3)
            {
                result = false;
            }
            else
            {
                // Converting first means a mapped drive is walked as its server share, so the
                // folders are created through the UNC path.
                string path = GetUNCPath(sPath);
                // If the last dot follows the last backslash, the final segment is taken as a file
                // name and cut off: "\\srv\share\docs\a.txt" becomes "\\srv\share\docs\". With no
                // dot and no trailing backslash, one is added so the last segment is created too,
                // e.g. "c:\data\new" becomes "c:\data\new\".
                int startIndex = path.LastIndexOf("\\");
                int dotIndex = path.LastIndexOf(".");
                if (dotIndex > -1)
                {
                    if (dotIndex > startIndex)
                    {
                        path = path.Substring(0, startIndex) + @"\";
                    }
                }
                else if (startIndex < (path.Length - 1))
                {
                    path = path + @"\";
                }
                // Skips the root before creating anything. For "c:\data\new\" the search from
                // index 2 hits 2, then 7, so the first folder is "c:\data". For
                // "\\srv\share\docs\" it hits 5, then 11, so the first folder is "\\srv\share" and
                // never the bare server.
                startIndex = path.IndexOf(@"\", 2);
                if (startIndex > -1)
                {
                    startIndex++;
                    startIndex = path.IndexOf(@"\", startIndex);
                }
                // Each prefix up to the next backslash is handled from the top down, so every
                // parent exists before its child is created.
                while (startIndex > -1)
                {
                    string folder = path.Substring(0, startIndex);
                    try
                    {
                        bool exists = NetworkSecurity.DirectoryExists(folder);
                        if (!exists)
                        {
                            NetworkSecurity.DirectoryCreate(folder);
                        }
                    }
                    catch (Exception exception1)
                    {
                        // The VisualBasic SetProjectError/ClearProjectError pair records and then
                        // resets the error. Levels created before the failure are left in place.
                        ProjectData.SetProjectError(exception1);
                        ProjectData.ClearProjectError();
                        return false;
                    }
                    startIndex++;
                    startIndex = path.IndexOf(@"\", startIndex);
                }
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Empties a folder tree: it deletes every file, then recurses into each subfolder with
        /// removal on, then removes sPath itself if bDeleteFolderItself is true. Each delete is
        /// wrapped separately, so one locked file or folder does not stop the rest. A folder that
        /// does not exist is a no-op.
        /// </summary>
        public static void ClearFolder(string sPath, bool bDeleteFolderItself)
        {
            if (NetworkSecurity.DirectoryExists(sPath))
            {
                // The names are copied into a list before any delete runs, so the loop below works
                // on a fixed snapshot rather than a sequence still being read.
                IEnumerable<string> files = NetworkSecurity.DirectoryEnumerateFiles(sPath);
                List<string> fileList = new List<string>();
                int lastFile = files.Count<string>() - 1;
                for (int i = 0; i <= lastFile; i++)
                {
                    fileList.Add(files.ElementAtOrDefault<string>(i));
                }
                for (int j = 0; j <= fileList.Count - 1; j++)
                {
                    try
                    {
                        NetworkSecurity.DeleteFileHard(fileList[j], false);
                    }
                    catch (Exception exception1)
                    {
                        ProjectData.SetProjectError(exception1);
                        ProjectData.ClearProjectError();
                    }
                }
                // Subfolders are collected after the files are deleted, with the same snapshot
                // approach.
                IEnumerable<string> directories = NetworkSecurity.DirectoryEnumerateDirectories(sPath);
                List<string> directoryList = new List<string>();
                int lastDirectory = directories.Count<string>() - 1;
                for (int k = 0; k <= lastDirectory; k++)
                {
                    directoryList.Add(directories.ElementAtOrDefault<string>(k));
                }
                for (int m = 0; m <= directoryList.Count - 1; m++)
                {
                    try
                    {
                        // Passing true means each subfolder is emptied depth-first and then
                        // removed, so the deepest files go first.
                        ClearFolder(directoryList[m], true);
                    }
                    catch (Exception exception2)
                    {
                        ProjectData.SetProjectError(exception2);
                        ProjectData.ClearProjectError();
                    }
                }
                try
                {
                    // With false the caller keeps the emptied top folder, which is how
                    // CreateATempFolder clears only the subfolders' contents and parents.
                    if (bDeleteFolderItself)
                    {
                        NetworkSecurity.DirectoryDelete(sPath, true);
                    }
                }
                catch (Exception exception3)
                {
                    ProjectData.SetProjectError(exception3);
                    ProjectData.ClearProjectError();
                }
            }
        }

        /// <summary>
        /// Returns a new, uniquely named folder under EvlavelTempFolderPath, or "" if it cannot be
        /// created. It first clears the subfolders of the matching Roaming location and, when
        /// bClear is true, every existing subfolder of the temp path.
        /// </summary>
        public static string CreateATempFolder(bool bClear)
        {
            // Read once and reused, because EvlavelTempFolderPath may create folders the first
            // time it runs.
            string evlavelTempFolderPath = EvlavelTempFolderPath;
            string sPath = evlavelTempFolderPath;
            // The same layout under Roaming instead of Local is also cleaned out. For example
            // "...\AppData\Local\Evlavel\X\Temp" maps to "...\AppData\Roaming\Evlavel\X\Temp".
            // Only its subfolders are cleared; the Roaming folder itself stays.
            if (sPath.IndexOf(@"\Local\", 0, StringComparison.CurrentCultureIgnoreCase) > -1)
            {
                // Slices out the seven characters actually found, whatever their case, because
                // string.Replace matches case-sensitively. Replacing with that exact text
                // guarantees a hit on, say, "\LOCAL\".
                string localPart = sPath.Substring(sPath.IndexOf(@"\Local\", 0, StringComparison.CurrentCultureIgnoreCase), 7);
                sPath = sPath.Replace(localPart, @"\Roaming\");
                if (Directory.Exists(sPath))
                {
                    try
                    {
                        string[] roamingFolders = NetworkSecurity.DirectoryGetDirectories(sPath);
                        int lastRoaming = roamingFolders.Count<string>() - 1;
                        for (int index = 0; index <= lastRoaming; index++)
                        {
                            string folder = roamingFolders[index];
                            try
                            {
                                ClearFolder(folder, true);
                            }
                            catch (Exception exception1)
                            {
                                ProjectData.SetProjectError(exception1);
                                ProjectData.ClearProjectError();
                            }
                        }
                    }
                    catch (Exception exception2)
                    {
                        ProjectData.SetProjectError(exception2);
                        ProjectData.ClearProjectError();
                    }
                }
            }
            // Only subfolders are cleared, so loose files directly in the temp folder are left
            // alone.
            if (bClear)
            {
                try
                {
                    string[] tempFolders = NetworkSecurity.DirectoryGetDirectories(evlavelTempFolderPath);
                    int lastTemp = tempFolders.Count<string>() - 1;
                    for (int index = 0; index <= lastTemp; index++)
                    {
                        string folder = tempFolders[index];
                        try
                        {
                            ClearFolder(folder, true);
                        }
                        catch (Exception exception3)
                        {
                            ProjectData.SetProjectError(exception3);
                            ProjectData.ClearProjectError();
                        }
                    }
                }
                catch (Exception exception4)
                {
                    ProjectData.SetProjectError(exception4);
                    ProjectData.ClearProjectError();
                }
            }
            // Uses a GUID with its hyphens removed, i.e. 32 hex digits, as the folder name, so
            // repeated calls never reuse a folder.
            sPath = evlavelTempFolderPath + @"\" + Guid.NewGuid().ToString().Replace("-", "");
            try
            {
                NetworkSecurity.DirectoryCreate(sPath);
            }
            catch (Exception exception5)
            {
                ProjectData.SetProjectError(exception5);
                ProjectData.ClearProjectError();
                // Failure returns an empty string, not null, so callers should test for "".
                return "";
            }
            return sPath;
        }

        /// <summary>
        /// Makes sure the stored procedure ky_NETSPGetAzureDATInfo exists in the database reached
        /// through GetKHD. It checks sys.objects and creates the procedure when the check does not
        /// report it. With no KHData it does nothing, and every database error is swallowed.
        /// </summary>
        private static void CreateDummyAzureProcedure()
        {
            GalvoNix.KHData data = null;
            try
            {
                data = NetworkSecurity.GetKHD();
            }
            catch (Exception exception1)
            {
                ProjectData.SetProjectError(exception1);
                ProjectData.ClearProjectError();
            }
            if (data != null)
            {
                bool procedureExists = false;
                string sqlStatement = "";
                // The check returns one row whose EXISTS column holds the text '1' or '0'.
                sqlStatement = string.Concat(new string[] { sqlStatement, @"
IF EXISTS (SELECT TOP 1 1 FROM SYS.objects [SO] WHERE [SO].[name] = 'ky_NETSPGetAzureDATInfo' AND [SO].[type] = 'P')", @"
  BEGIN", @"
    SELECT '1' AS [EXISTS]", @"
  END", @"
ELSE", @"
  BEGIN", @"
    SELECT '0' AS [EXISTS]", @"
  END" });
                try
                {
                    DataSet dataSet = null;
                    try
                    {
                        dataSet = data.FillDataSetFromStatementWithoutTransaction(sqlStatement, true);
                    }
                    catch (Exception exception2)
                    {
                        ProjectData.SetProjectError(exception2);
                        ProjectData.ClearProjectError();
                    }
                    if (dataSet != null)
                    {
                        // VisualBasic object comparison converts the text '1' to a number before
                        // comparing with 1, so a found procedure counts as equal.
                        if (((dataSet.Tables != null) && (dataSet.Tables.Count > 0)) && ((dataSet.Tables[0].Rows != null) && (dataSet.Tables[0].Rows.Count > 0)) && Operators.ConditionalCompareObjectEqual(dataSet.Tables[0].Rows[0]["EXISTS"], 1, false))
                        {
                            procedureExists = true;
                        }
                        try
                        {
                            dataSet.Dispose();
                        }
                        catch (Exception exception3)
                        {
                            ProjectData.SetProjectError(exception3);
                            ProjectData.ClearProjectError();
                        }
                        dataSet = null;
                    }
                }
                catch (Exception exception4)
                {
                    ProjectData.SetProjectError(exception4);
                    ProjectData.ClearProjectError();
                }
                // If the check itself failed, procedureExists is still false and a create is
                // attempted anyway.
                if (procedureExists)
                {
                    try
                    {
                        data.Dispose();
                    }
                    catch (Exception exception5)
                    {
                        ProjectData.SetProjectError(exception5);
                        ProjectData.ClearProjectError();
                    }
                    data = null;
                }
                else
                {
                    // The CREATE PROCEDURE text is built in pieces. The procedure takes a
                    // TrackReference and a Version and returns one row describing where that
                    // attachment file lives.
                    sqlStatement = "";
                    sqlStatement = sqlStatement + @"
Create Procedure
       [dbo].[ky_NETSPGetAzureDATInfo]
      (@TrackReference INT,
       @Version        INT)
AS
/*************************************************************************************************************
 *                                                                                                           *
 * [dbo].[ky_NETSPGetAzureDATInfo]                                                                           *
 *                                                                                                           *
 * Gets the information Azure needs to retrieve a Diary Attachment                                           *
 *                                                                                                           *
 * Compatibility information - PLEASE update older versions if necessary to ensure the compatible software   *
 *                                    remains fully functional                                               *
 *   *****************************************************************************************************   *
 *   *                                                                                                   *   *
 *   * Supersedes:                              -                                                        *   *
 *   * First compatible version:                -                                                        *   *
 *   * Last compatible software version:        -                                                        *   *
 *   * Superseded by:                           -                                                        *   *
 *   *                                                                                                   *   *
 *   *****************************************************************************************************   *
 *                                                                                                           *
 * Modification History                                                                                      *
 * 2018-11-23   Sam Example       Placeholder to be used until Database is updated                           *
 *                                                                                                           *
 *************************************************************************************************************/
BEGIN
  DECLARE @FilePath       VARCHAR(500)
  DECLARE @Document       VARCHAR(100)
  DECLARE @DotPos         INT
  DECLARE @SlashPos       INT
  DECLARE @FileExtension  VARCHAR(10)
  DECLARE @MatterUniqueID INT
  DECLARE @IsCurrent      BIT
  DECLARE @Type           VARCHAR(10)
";
                    // Takes the versioned file path when a matching version row exists, else the
                    // attachment's own path, and stores it reversed so CHARINDEX can find the last
                    // dot and backslash from the front. When no version row matches, the reported
                    // version is the highest stored version plus one (1 if none) and IsCurrent is
                    // 1; MatterUniqueID is always 0.
                    sqlStatement = sqlStatement + @"
  SELECT @TrackReference = [DAT].[TrackReference],
         @Document = RTRIM(ISNULL([DAT].[DOCUMENT], '')),
         @FilePath = REVERSE(RTRIM(ISNULL([DAV].[Filepath], ISNULL([DAT].[FILEPATH], '')))),
         @MatterUniqueID = 0,
         @Version = CASE WHEN [DAV].[Version] IS NULL
                              THEN [CV].[CurrentVersion]
                         ELSE [DAV].[Version] END,
         @IsCurrent = CASE WHEN [DAV].[Version] IS NULL
                               THEN 1
                          ELSE 0 END,
         @Type = [DAT].[TYPE]
    FROM [dbo].[DiaryAttachments] [DAT]
         INNER JOIN [dbo].[diary] [DIA]
                    INNER JOIN [dbo].[matters] [MAT]
                            ON [MAT].[Code] = [DIA].[CASECODE]
                 ON [DIA].[ACTIONID] = [DAT].[DiaryID]
         LEFT OUTER JOIN [dbo].[DiaryAttachmentVersioning] [DAV]
                      ON [DAV].[TrackReference] = [DAT].[TrackReference]
                     AND [DAV].[Version] = @Version
         CROSS APPLY (SELECT ISNULL(MAX([DAV2].[Version]), 0) + 1 AS [CurrentVersion]
                        FROM [dbo].[DiaryAttachmentVersioning] [DAV2]
                       WHERE [DAV2].[TrackReference] = [DAT].[TrackReference]) [CV]
   WHERE [DAT].[TrackReference] = @TrackReference
";
                    // In the reversed path, the first dot and first backslash are the last ones of
                    // the real path.
                    sqlStatement = sqlStatement + @"
  SET @DotPos = CHARINDEX('.', @FilePath)
  SET @SlashPos = CHARINDEX('\', @FilePath)
";
                    // An extension is kept only when the last dot comes after the last backslash.
                    // For "x:\d\a.txt" the reversed text is "txt.a\d\:x", so DotPos 4 and SlashPos
                    // 6 give ".txt"; for "x:\d.v\a" the dot lies in a folder and the extension is
                    // empty.
                    sqlStatement = sqlStatement + @"
  IF @DotPos < 1
    BEGIN
      SET @FileExtension = ''
    END
  ELSE
    IF @DotPos < @SlashPos
      BEGIN
        SET @FileExtension = REVERSE(SUBSTRING(@FilePath, 1, @DotPos))
      END
    ELSE
      BEGIN
        SET @FileExtension = ''
      END
";
                    // With no stored document name, the file name without its extension is used,
                    // dropping a trailing "_" plus the reference. For reference 42 and
                    // "x:\d\a_42.txt" this yields "a"; a path without any backslash gives "File".
                    sqlStatement = sqlStatement + @"
  IF @Document = ''
    BEGIN
      IF @SlashPos > 0
        BEGIN
          SET @Document = REVERSE(SUBSTRING(@FilePath, 1, @SlashPos - 1))
          SET @Document = SUBSTRING(@Document, 1, LEN(@Document) - LEN(@FileExtension))
          IF @Document LIKE '%_' + CONVERT(VARCHAR(10), @TrackReference)
            BEGIN
              SET @Document = SUBSTRING(@Document, 1, LEN(@Document) - LEN('_' + CONVERT(VARCHAR(10), @TrackReference)))
            END
        END
      ELSE
        BEGIN
          SET @Document = 'File'
        END
    END
";
                    // Restores normal order and, for a path with a drive letter, puts the UNCAlias
                    // value for that letter in front of the rest of the path from its first
                    // backslash. For example, "x:\d\a.txt" with an alias for x becomes that alias
                    // followed by "\d\a.txt".
                    sqlStatement = sqlStatement + @"
  SET @FilePath = REVERSE(@FilePath)
  IF LEN(@FilePath) > 1
    BEGIN
      IF SUBSTRING(@FilePath, 2, 1) = ':'
        BEGIN
          SELECT @FilePath = ISNULL((SELECT [UNC].[UNC] FROM [dbo].[UNCAlias] [UNC] WHERE [UNC].[Drive] = SUBSTRING(@FilePath, 1, 1)), SUBSTRING(@FilePath, 1, 1)) + SUBSTRING(@FilePath, 3, LEN(@FilePath) - 2)
        END
    END
";
                    // The procedure's single result row carries these eight columns.
                    sqlStatement = sqlStatement + @"
  SELECT @TrackReference AS [TrackReference],
         @Document       AS [Document],
         @FileExtension  AS [FileExtension],
         @MatterUniqueID AS [MatterUniqueID],
         @FilePath       AS [FilePath],
         @Version        AS [RetrievedVersion],
         @IsCurrent      AS [IsCurrent],
         @Type           AS [Type]
END";
                    try
                    {
                        // Any failure here is swallowed. Because UseAzureBlobStorage marks its
                        // check as done right after calling this method, the create is not tried
                        // again in this process.
                        data.ExecuteStatement(sqlStatement, false);
                    }
                    catch (Exception exception7)
                    {
                        ProjectData.SetProjectError(exception7);
                        ProjectData.ClearProjectError();
                    }
                    try
                    {
                        data.Dispose();
                    }
                    catch (Exception exception6)
                    {
                        ProjectData.SetProjectError(exception6);
                        ProjectData.ClearProjectError();
                    }
                    data = null;
                }
            }
        }

        /// <summary>
        /// Returns the process name up to its first dot, e.g. "Tool.vshost" gives "Tool". It names
        /// this program's folder under the Evlavel temp tree.
        /// </summary>
        public static string GetMyRunName() => 
            Process.GetCurrentProcess().ProcessName.Split(new char[] { '.' })[0];

        /// <summary>
        /// Converts a drive-letter path to UNC form by trying, in order, the moUNCDrives cache, the
        /// database procedure KY_NETGetUNCAliasPath, and, for network drives, the Windows mapping
        /// from WNetGetConnection. Input already starting with "\\" is returned unchanged, as is a
        /// local-drive path or one whose lookups fail. Other input needs at least three characters
        /// for the drive-root slice.
        /// </summary>
        public static string GetUNCPath(string sFilePath)
        {
            if (sFilePath.StartsWith(@"\\"))
            {
                return sFilePath;
            }
            // Space-filled buffer that WNetGetConnection writes the remote name into; its length
            // is passed as the buffer size.
            string remoteName = Strings.Space(160);
            string uncPath = "";
            string driveRoot = sFilePath.Substring(0, 3);
            // Lowercase keys let "X:\" and "x:\" share one cache entry.
            if (moUNCDrives.ContainsKey(driveRoot.ToLower()))
            {
                uncPath = moUNCDrives[driveRoot.ToLower()] + sFilePath.Substring(3);
                return uncPath;
            }
            DriveInfo[] drives = DriveInfo.GetDrives();
            GalvoNix.KHData data = null;
            try
            {
                data = NetworkSecurity.GetKHD();
            }
            catch (Exception exception1)
            {
                ProjectData.SetProjectError(exception1);
                ProjectData.ClearProjectError();
            }
            if (data != null)
            {
                // With no server or no database name, the path is returned as given, and the
                // WNetGetConnection fallback below is skipped as well.
                if (string.IsNullOrEmpty(data.EvlavelServer()))
                {
                    try
                    {
                        data.Dispose();
                    }
                    catch (Exception exception2)
                    {
                        ProjectData.SetProjectError(exception2);
                        ProjectData.ClearProjectError();
                    }
                    data = null;
                    return sFilePath;
                }
                if (string.IsNullOrEmpty(data.GalvoNixbase()))
                {
                    try
                    {
                        data.Dispose();
                    }
                    catch (Exception exception3)
                    {
                        ProjectData.SetProjectError(exception3);
                        ProjectData.ClearProjectError();
                    }
                    data = null;
                    return sFilePath;
                }
                string aliasPath = string.Empty;
                try
                {
                    // The procedure receives the full path and is expected to return the full
                    // aliased path; only a result beginning with "\\" is accepted.
                    OleDbParameter[] values = new OleDbParameter[] { new OleDbParameter("@FILEPATH", sFilePath) };
                    aliasPath = Conversions.ToString(data.ExecuteScalar("[dbo].[KY_NETGetUNCAliasPath]", values, true));
                    if (!string.IsNullOrEmpty(aliasPath) && ((aliasPath.Length > 2) && (aliasPath.Substring(0, 2) == @"\\")))
                    {
                        // Caches the alias prefix by removing the part that follows the drive
                        // root. With "x:\docs\a.txt" (13 characters) and "\\srv\share\docs\a.txt"
                        // (22), it keeps 22 - 13 + 3 = 12 characters, "\\srv\share\".
                        moUNCDrives.Add(driveRoot.ToLower(), aliasPath.Substring(0, (aliasPath.Length - sFilePath.Length) + 3));
                        try
                        {
                            data.Dispose();
                        }
                        catch (Exception exception4)
                        {
                            ProjectData.SetProjectError(exception4);
                            ProjectData.ClearProjectError();
                        }
                        data = null;
                        return moUNCDrives[driveRoot.ToLower()] + sFilePath.Substring(3);
                    }
                }
                catch (Exception exception5)
                {
                    ProjectData.SetProjectError(exception5);
                    ProjectData.ClearProjectError();
                }
            }
            // Looks for the drive whose root matches regardless of case; if none matches, the type
            // stays Unknown and the path is returned unchanged.
            DriveType driveType = DriveType.Unknown;
            for (int i = 0; i < drives.Length; i++)
            {
                DriveInfo info = drives[i];
                if (string.Equals(info.Name, driveRoot, StringComparison.OrdinalIgnoreCase))
                {
                    driveType = info.DriveType;
                    break;
                }
            }
            if (driveType == DriveType.Network)
            {
                // The API wants the device name without its backslash, e.g. "x:".
                string localName = sFilePath.Substring(0, 2);
                int cbRemoteName = remoteName.Length;
                if (WNetGetConnection(ref localName, ref remoteName, ref cbRemoteName) == 0)
                {
                    remoteName = remoteName.Trim();
                    // The API writes a NUL-terminated name into the space-padded buffer. Trim
                    // removes the spaces, and this loop stops at the NUL so nothing after it is
                    // kept.
                    StringBuilder builder = new StringBuilder();
                    int lastIndex = remoteName.Length - 1;
                    for (int j = 0; j <= lastIndex; j++)
                    {
                        char ch = remoteName[j];
                        if (Strings.Asc(ch) > 0)
                        {
                            builder.Append(ch);
                        }
                        else
                        {
                            break;
                        }
                    }
                    // Cached only when a KHData object was obtained; otherwise each call repeats
                    // the API lookup.
                    if (data != null)
                    {
                        moUNCDrives.Add(driveRoot.ToLower(), builder.ToString() + @"\");
                    }
                    // Appends from index 2 so the path's own backslash follows the share:
                    // "\\srv\share" + "\docs\a.txt".
                    builder.Append(sFilePath.Substring(2));
                    uncPath = builder.ToString();
                }
                else
                {
                    // A non-zero API result means no mapping was found, so the original path is
                    // returned.
                    try
                    {
                        data?.Dispose();
                    }
                    catch (Exception exception7)
                    {
                        ProjectData.SetProjectError(exception7);
                        ProjectData.ClearProjectError();
                    }
                    data = null;
                    return sFilePath;
                }
                try
                {
                    data?.Dispose();
                }
                catch (Exception exception9)
                {
                    ProjectData.SetProjectError(exception9);
                    ProjectData.ClearProjectError();
                }
                data = null;
                return uncPath;
            }
            else
            {
                try
                {
                    data?.Dispose();
                }
                catch (Exception exception10)
                {
                    ProjectData.SetProjectError(exception10);
                    ProjectData.ClearProjectError();
                }
                data = null;
                return sFilePath;
            }
        }

        /// <summary>
        /// Replaces every character other than ASCII letters, digits, '#', '$', '@', space and '.'
        /// with '_', one for one, so the length is unchanged: "a/b:c.txt" becomes "a_b_c.txt".
        /// Backslashes and colons are replaced too, so the result is a single name rather than a
        /// path.
        /// </summary>
        public static string MakeFilePathEvenSafer(string sOrg)
        {
            string result = "";
            for (int i = 0; i < sOrg.Length; i++)
            {
                char ch = sOrg[i];
                if (((ch >= 'a') && (ch <= 'z')) || ((ch >= 'A') && (ch <= 'Z')) || ((ch >= '0') && (ch <= '9')) || (ch == '#') || (ch == '$') || (ch == '@') || (ch == ' ') || (ch == '.'))
                {
                    result = result + ch;
                }
                else
                {
                    result = result + "_";
                }
            }
            return result;
        }

        /// <summary>
        /// Plain in-memory flag with no persistence; it only changes how GetUTCTime behaves.
        /// </summary>
        public static bool IsAzureDatabase
        {
            get => 
                mbIsAzureDatabase;

            set
            {
                mbIsAzureDatabase = value;
            }
        }

        /// <summary>
        /// Loaded once from the database. Without a KHData object, "D" is cached instead; a null
        /// result from the database leaves the field null, so the next read asks again.
        /// </summary>
        public static string DocumentNamingMethod
        {
            get
            {
                if (msDocumentNamingMethod == null)
                {
                    GalvoNix.KHData data = null;
                    try
                    {
                        data = NetworkSecurity.GetKHD();
                    }
                    catch (Exception exception1)
                    {
                        ProjectData.SetProjectError(exception1);
                        ProjectData.ClearProjectError();
                    }
                    if (data != null)
                    {
                        msDocumentNamingMethod = data.DocumentNamingMethod();
                        try
                        {
                            data.Dispose();
                        }
                        catch (Exception exception2)
                        {
                            ProjectData.SetProjectError(exception2);
                            ProjectData.ClearProjectError();
                        }
                        data = null;
                    }
                    else
                    {
                        msDocumentNamingMethod = "D";
                    }
                }
                return msDocumentNamingMethod;
            }
        }

        /// <summary>
        /// The key is stored encrypted and split across configuration entries: a part count in
        /// "AzureBlobStorageAccountKeyCOUNT" and the parts in "AzureBlobStorageAccountKey0",
        /// "AzureBlobStorageAccountKey1" and so on. The getter joins the parts in order and
        /// decrypts the whole. A missing count, missing part or any error caches an empty string,
        /// which is not retried until the setter runs.
        /// </summary>
        public static string AzureBlobStorageAccountKey
        {
            get
            {
                if (msAzureBlobStorageAccountKey == null)
                {
                    string accountKey = string.Empty;
                    int partCount = 0;
                    try
                    {
                        string countSetting = string.Empty;
                        countSetting = KHCommonControls.SharedProc.GetConfigurationSetting("AzureBlobStorageAccountKeyCOUNT");
                        if (string.IsNullOrEmpty(countSetting))
                        {
                            msAzureBlobStorageAccountKey = string.Empty;
                            return string.Empty;
                        }
                        // Non-numeric text makes ToInteger throw, which the catch below turns into
                        // an empty key.
                        partCount = Conversions.ToInteger(countSetting);
                    }
                    catch (Exception exception1)
                    {
                        ProjectData.SetProjectError(exception1);
                        msAzureBlobStorageAccountKey = string.Empty;
                        ProjectData.ClearProjectError();
                        return string.Empty;
                    }
                    if (partCount == 0)
                    {
                        msAzureBlobStorageAccountKey = string.Empty;
                        return string.Empty;
                    }
                    try
                    {
                        // A count of 3 reads parts 0, 1 and 2 and concatenates them before a
                        // single Decrypt call.
                        for (int index = 0; index <= partCount - 1; index++)
                        {
                            string part = string.Empty;
                            try
                            {
                                part = KHCommonControls.SharedProc.GetConfigurationSetting("AzureBlobStorageAccountKey" + index.ToString());
                            }
                            catch (Exception exception3)
                            {
                                ProjectData.SetProjectError(exception3);
                                msAzureBlobStorageAccountKey = string.Empty;
                                ProjectData.ClearProjectError();
                                return string.Empty;
                            }
                            if (string.IsNullOrEmpty(part))
                            {
                                msAzureBlobStorageAccountKey = string.Empty;
                                return string.Empty;
                            }
                            accountKey = accountKey + part;
                        }
                        if (!string.IsNullOrEmpty(accountKey))
                        {
                            accountKey = Encryption.Decrypt(accountKey);
                        }
                    }
                    catch (Exception exception2)
                    {
                        ProjectData.SetProjectError(exception2);
                        accountKey = string.Empty;
                        ProjectData.ClearProjectError();
                    }
                    if (string.IsNullOrEmpty(accountKey))
                    {
                        accountKey = string.Empty;
                    }
                    msAzureBlobStorageAccountKey = accountKey;
                }
                return msAzureBlobStorageAccountKey;
            }
            // Caches the plaintext, then stores the encrypted text in 100-character parts. An
            // encrypted length of 250 gives parts of 100, 100 and 50 with count "3"; exactly 200
            // gives two parts of 100. Entries beyond the new count are left in place, but the
            // getter reads only up to the count.
            set
            {
                msAzureBlobStorageAccountKey = value;
                value = Encryption.Encrypt(value);
                List<string> parts = new List<string>();
                while (Strings.Len(value) > 100)
                {
                    parts.Add(value.Substring(0, 100));
                    value = value.Substring(100);
                }
                if (!string.IsNullOrEmpty(value))
                {
                    parts.Add(value);
                }
                KHCommonControls.SharedProc.SetConfigurationSetting("AzureBlobStorageAccountKeyCOUNT", parts.Count.ToString());
                int lastIndex = parts.Count - 1;
                for (int i = 0; i <= lastIndex; i++)
                {
                    KHCommonControls.SharedProc.SetConfigurationSetting("AzureBlobStorageAccountKey" + i.ToString(), parts[i]);
                }
            }
        }

        /// <summary>
        /// Kept as one encrypted configuration entry and decrypted on first read; a missing value
        /// or a decryption error caches an empty string.
        /// </summary>
        public static string AzureBlobStorageAccountName
        {
            get
            {
                if (msAzureBlobStorageAccountName == null)
                {
                    string accountName = string.Empty;
                    try
                    {
                        accountName = KHCommonControls.SharedProc.GetConfigurationSetting("AzureBlobStorageAccountName");
                        if (!string.IsNullOrEmpty(accountName))
                        {
                            accountName = Encryption.Decrypt(accountName);
                        }
                    }
                    catch (Exception exception1)
                    {
                        ProjectData.SetProjectError(exception1);
                        accountName = string.Empty;
                        ProjectData.ClearProjectError();
                    }
                    if (string.IsNullOrEmpty(accountName))
                    {
                        accountName = string.Empty;
                    }
                    msAzureBlobStorageAccountName = accountName;
                }
                return msAzureBlobStorageAccountName;
            }
            // Caches the plaintext but writes only the encrypted form to configuration.
            set
            {
                msAzureBlobStorageAccountName = value;
                value = Encryption.Encrypt(value);
                KHCommonControls.SharedProc.SetConfigurationSetting("AzureBlobStorageAccountName", value);
            }
        }

        /// <summary>
        /// Container name for brief mirrors, defaulting to "briefmirrors" when the setting is empty
        /// or unreadable.
        /// </summary>
        public static string AzureBlobStorageBriefMirrors
        {
            get
            {
                if (msAzureBlobStorageBriefMirrors == null)
                {
                    string setting = string.Empty;
                    try
                    {
                        setting = KHCommonControls.SharedProc.GetConfigurationSetting("AzureBlobStorageBriefMirrors");
                    }
                    catch (Exception exception1)
                    {
                        ProjectData.SetProjectError(exception1);
                        setting = "briefmirrors";
                        ProjectData.ClearProjectError();
                    }
                    if (string.IsNullOrEmpty(setting))
                    {
                        setting = "briefmirrors";
                    }
                    msAzureBlobStorageBriefMirrors = setting;
                }
                return msAzureBlobStorageBriefMirrors;
            }
            // Writes configuration before updating the cache, so if the write throws the cached
            // value stays as it was; this pattern repeats in the next three setters.
            set
            {
                KHCommonControls.SharedProc.SetConfigurationSetting("AzureBlobStorageBriefMirrors", value);
                msAzureBlobStorageBriefMirrors = value;
            }
        }

        /// <summary>
        /// Container for client documents, defaulting to "clientdocuments".
        /// </summary>
        public static string AzureBlobStorageClientFolder
        {
            get
            {
                if (msAzureBlobStorageClientFolder == null)
                {
                    string setting = string.Empty;
                    try
                    {
                        setting = KHCommonControls.SharedProc.GetConfigurationSetting("AzureBlobStorageClientFolder");
                    }
                    catch (Exception exception1)
                    {
                        ProjectData.SetProjectError(exception1);
                        setting = "clientdocuments";
                        ProjectData.ClearProjectError();
                    }
                    if (string.IsNullOrEmpty(setting))
                    {
                        setting = "clientdocuments";
                    }
                    msAzureBlobStorageClientFolder = setting;
                }
                return msAzureBlobStorageClientFolder;
            }
            set
            {
                KHCommonControls.SharedProc.SetConfigurationSetting("AzureBlobStorageClientFolder", value);
                msAzureBlobStorageClientFolder = value;
            }
        }

        /// <summary>
        /// Container for client document versions, defaulting to "clientdocumentversions".
        /// </summary>
        public static string AzureBlobStorageClientVersionsFolder
        {
            get
            {
                if (msAzureBlobStorageClientVersionsFolder == null)
                {
                    string setting = string.Empty;
                    try
                    {
                        setting = KHCommonControls.SharedProc.GetConfigurationSetting("AzureBlobStorageClientVersionsFolder");
                    }
                    catch (Exception exception1)
                    {
                        ProjectData.SetProjectError(exception1);
                        setting = "clientdocumentversions";
                        ProjectData.ClearProjectError();
                    }
                    if (string.IsNullOrEmpty(setting))
                    {
                        setting = "clientdocumentversions";
                    }
                    msAzureBlobStorageClientVersionsFolder = setting;
                }
                return msAzureBlobStorageClientVersionsFolder;
            }
            set
            {
                KHCommonControls.SharedProc.SetConfigurationSetting("AzureBlobStorageClientVersionsFolder", value);
                msAzureBlobStorageClientVersionsFolder = value;
            }
        }

        /// <summary>
        /// Container for templates, defaulting to "templates".
        /// </summary>
        public static string AzureBlobStorageTemplatesFolder
        {
            get
            {
                if (msAzureBlobStorageTemplatesFolder == null)
                {
                    string setting = string.Empty;
                    try
                    {
                        setting = KHCommonControls.SharedProc.GetConfigurationSetting("AzureBlobStorageTemplatesFolder");
                    }
                    catch (Exception exception1)
                    {
                        ProjectData.SetProjectError(exception1);
                        setting = "templates";
                        ProjectData.ClearProjectError();
                    }
                    if (string.IsNullOrEmpty(setting))
                    {
                        setting = "templates";
                    }
                    msAzureBlobStorageTemplatesFolder = setting;
                }
                return msAzureBlobStorageTemplatesFolder;
            }
            set
            {
                KHCommonControls.SharedProc.SetConfigurationSetting("AzureBlobStorageTemplatesFolder", value);
                msAzureBlobStorageTemplatesFolder = value;
            }
        }

        /// <summary>
        /// Builds "&lt;LocalAppData or temp&gt;\Evlavel\&lt;run name&gt;\Temp" and creates any
        /// missing level. Only a successful result is cached, so after a failure each call returns
        /// "" and tries again.
        /// </summary>
        public static string EvlavelTempFolderPath
        {
            get
            {
                string path = "";
                if (!string.IsNullOrEmpty(msEvlavelTempFolderPath))
                {
                    return msEvlavelTempFolderPath;
                }
                try
                {
                    // The system temp path is used only when local application data yields an
                    // empty string or fails.
                    path = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                }
                catch (Exception exception1)
                {
                    ProjectData.SetProjectError(exception1);
                    ProjectData.ClearProjectError();
                }
                if (path == "")
                {
                    try
                    {
                        path = Path.GetTempPath();
                    }
                    catch (Exception exception2)
                    {
                        ProjectData.SetProjectError(exception2);
                        ProjectData.ClearProjectError();
                    }
                }
                bool exists = false;
                if (path == "")
                {
                    return "";
                }
                try
                {
                    // Drops one trailing backslash, so a temp path like "C:\Temp\" is checked as
                    // "C:\Temp".
                    if (Strings.Right(path, 1) == @"\")
                    {
                        path = path.Substring(0, path.Length - 1);
                    }
                }
                catch (Exception exception3)
                {
                    ProjectData.SetProjectError(exception3);
                    ProjectData.ClearProjectError();
                }
                try
                {
                    exists = NetworkSecurity.DirectoryExists(path);
                }
                catch (Exception exception4)
                {
                    ProjectData.SetProjectError(exception4);
                    ProjectData.ClearProjectError();
                }
                // The base folder is never created here; if it is missing, "" is returned and not
                // cached.
                if (!exists)
                {
                    return "";
                }
                // Each level is created in turn, giving for example
                // "...\AppData\Local\Evlavel\Tool\Temp"; a failure at any level returns "".
                path = Path.Combine(path, "Evlavel");
                try
                {
                    if (!NetworkSecurity.DirectoryExists(path))
                    {
                        NetworkSecurity.DirectoryCreate(path);
                    }
                }
                catch (Exception exception5)
                {
                    ProjectData.SetProjectError(exception5);
                    ProjectData.ClearProjectError();
                    return "";
                }
                path = Path.Combine(path, GetMyRunName());
                try
                {
                    if (!NetworkSecurity.DirectoryExists(path))
                    {
                        NetworkSecurity.DirectoryCreate(path);
                    }
                }
                catch (Exception exception6)
                {
                    ProjectData.SetProjectError(exception6);
                    ProjectData.ClearProjectError();
                    return "";
                }
                path = Path.Combine(path, "Temp");
                try
                {
                    if (!NetworkSecurity.DirectoryExists(path))
                    {
                        NetworkSecurity.DirectoryCreate(path);
                    }
                }
                catch (Exception exception7)
                {
                    ProjectData.SetProjectError(exception7);
                    ProjectData.ClearProjectError();
                    return "";
                }
                msEvlavelTempFolderPath = path;
                return path;
            }
        }

        /// <summary>
        /// Read once from the database through ky_NETGetSettings with KeyName
        /// "MakeFileReadonlyWhenComplete". Only "1", "true" or "y" (the last two in any case) give
        /// true.
        /// </summary>
        public static bool MakeFileReadonlyWhenComplete
        {
            get
            {
                if (mnMakeFileReadonlyWhenComplete == 0)
                {
                    // Marked as false before the lookup, so a missing KHData or failed query
                    // settles the answer as false for the rest of the process.
                    mnMakeFileReadonlyWhenComplete = 2;
                    string keyValue = "0";
                    GalvoNix.KHData data = null;
                    try
                    {
                        data = NetworkSecurity.GetKHD();
                    }
                    catch (Exception exception1)
                    {
                        ProjectData.SetProjectError(exception1);
                        ProjectData.ClearProjectError();
                    }
                    if (data == null)
                    {
                        return false;
                    }
                    // One VarChar(50) parameter named KeyName selects the setting row.
                    OleDbParameter[] parameters = new OleDbParameter[] { new OleDbParameter("KeyName", OleDbType.VarChar, 50) };
                    parameters[0].Value = "MakeFileReadonlyWhenComplete";
                    DataSet dataSet = null;
                    try
                    {
                        dataSet = data.FillDataSetWithoutTransaction("[dbo].[ky_NETGetSettings]", parameters, false);
                    }
                    catch (Exception exception3)
                    {
                        ProjectData.SetProjectError(exception3);
                        ProjectData.ClearProjectError();
                    }
                    if (dataSet != null)
                    {
                        // Only the first row's KeyValue is used; without rows or that column, the
                        // default "0" stays and the result is false.
                        if ((((dataSet.Tables != null) && (dataSet.Tables.Count > 0)) && ((dataSet.Tables[0].Rows != null) && (dataSet.Tables[0].Rows.Count > 0))) && ((dataSet.Tables[0].Columns != null) && dataSet.Tables[0].Columns.Contains("KeyValue")))
                        {
                            keyValue = dataSet.Tables[0].Rows[0]["KeyValue"].ToString().Trim();
                        }
                        if (Operators.CompareString(keyValue, "1", false) == 0)
                        {
                            mnMakeFileReadonlyWhenComplete = 1;
                        }
                        else if (Operators.CompareString(keyValue.ToLower(), "true", false) == 0)
                        {
                            mnMakeFileReadonlyWhenComplete = 1;
                        }
                        else if (Operators.CompareString(keyValue.ToLower(), "y", false) == 0)
                        {
                            mnMakeFileReadonlyWhenComplete = 1;
                        }
                        try
                        {
                            dataSet.Dispose();
                        }
                        catch (Exception exception4)
                        {
                            ProjectData.SetProjectError(exception4);
                            ProjectData.ClearProjectError();
                        }
                        dataSet = null;
                    }
                    if (data != null)
                    {
                        try
                        {
                            data.Dispose();
                        }
                        catch (Exception exception5)
                        {
                            ProjectData.SetProjectError(exception5);
                            ProjectData.ClearProjectError();
                        }
                        data = null;
                    }
                }
                if (mnMakeFileReadonlyWhenComplete == 1)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Returns the configured label or "Matter". Because the fallback is never empty,
        /// configuration is read only once per process.
        /// </summary>
        public static string MatterLabel
        {
            get
            {
                if (!string.IsNullOrEmpty(msMatterLabel))
                {
                    return msMatterLabel;
                }
                string label = string.Empty;
                try
                {
                    label = KHCommonControls.SharedProc.GetConfigurationSetting("MatterLabel");
                }
                catch (Exception exception1)
                {
                    ProjectData.SetProjectError(exception1);
                    ProjectData.ClearProjectError();
                }
                if (string.IsNullOrEmpty(label))
                {
                    msMatterLabel = "Matter";
                }
                else
                {
                    msMatterLabel = label;
                }
                return msMatterLabel;
            }
            // Null or empty values are ignored, so the label cannot be blanked; a valid value is
            // cached and then written to configuration.
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    msMatterLabel = value;
                    KHCommonControls.SharedProc.SetConfigurationSetting("MatterLabel", value);
                }
            }
        }

        /// <summary>
        /// Reads the "SiteGuid" setting once and caches whatever it returns.
        /// </summary>
        public static string SiteGuid
        {
            get
            {
                if (msSiteGuid == null)
                {
                    string configurationSetting;
                    msSiteGuid = string.Empty;
                    try
                    {
                        configurationSetting = KHCommonControls.SharedProc.GetConfigurationSetting("SiteGuid");
                    }
                    catch (Exception exception1)
                    {
                        ProjectData.SetProjectError(exception1);
                        // A new GUID is generated and written to configuration only when reading
                        // the setting throws.
                        configurationSetting = Guid.NewGuid().ToString();
                        KHCommonControls.SharedProc.SetConfigurationSetting("SiteGuid", configurationSetting);
                        ProjectData.ClearProjectError();
                    }
                    msSiteGuid = configurationSetting;
                }
                return msSiteGuid;
            }
        }

        /// <summary>
        /// Converts to UTC only for an Azure database; otherwise the value is returned as given.
        /// ToUniversalTime treats a time of Unspecified kind as local time.
        /// </summary>
        internal static DateTime GetUTCTime(DateTime dDate) => 
            IsAzureDatabase ? dDate.ToUniversalTime() : dDate;

        /// <summary>
        /// On the first read, ensures the Azure procedure exists and then reads
        /// "UseAzureBlobStorage". Every read, not just the first, copies the account name and key
        /// into KHAzureFunctions.AzureFunctions, so the first read also triggers their own lazy
        /// loading.
        /// </summary>
        public static bool UseAzureBlobStorage
        {
            get
            {
                if (mnUseAzureBlobStorage == 0)
                {
                    // Runs only while the flag is 0, so at most once per process, and never if the
                    // setter ran first.
                    CreateDummyAzureProcedure();
                    mnUseAzureBlobStorage = 2;
                    string configurationSetting = string.Empty;
                    try
                    {
                        configurationSetting = KHCommonControls.SharedProc.GetConfigurationSetting("UseAzureBlobStorage");
                    }
                    catch (Exception exception1)
                    {
                        ProjectData.SetProjectError(exception1);
                        configurationSetting = "False";
                        ProjectData.ClearProjectError();
                    }
                    // Binary comparison: only the exact text "True" enables storage; "true" or "1"
                    // count as false.
                    if (Operators.CompareString(configurationSetting, "True", false) == 0)
                    {
                        mnUseAzureBlobStorage = 1;
                    }
                }
                // Failures to hand over the account name or key are swallowed, so the returned
                // flag does not depend on them.
                try
                {
                    KHAzureFunctions.AzureFunctions.AccountName = AzureBlobStorageAccountName;
                }
                catch (Exception exception2)
                {
                    ProjectData.SetProjectError(exception2);
                    ProjectData.ClearProjectError();
                }
                try
                {
                    KHAzureFunctions.AzureFunctions.AccountKey = AzureBlobStorageAccountKey;
                }
                catch (Exception exception3)
                {
                    ProjectData.SetProjectError(exception3);
                    ProjectData.ClearProjectError();
                }
                if (mnUseAzureBlobStorage == 1)
                {
                    return true;
                }
                return false;
            }
            // Writes "True" or "False" and sets the cached flag directly, so a later get skips the
            // procedure check and configuration read but still pushes the name and key.
            set
            {
                if (value)
                {
                    KHCommonControls.SharedProc.SetConfigurationSetting("UseAzureBlobStorage", "True");
                    mnUseAzureBlobStorage = 1;
                }
                else
                {
                    KHCommonControls.SharedProc.SetConfigurationSetting("UseAzureBlobStorage", "False");
                    mnUseAzureBlobStorage = 2;
                }
            }
        }
    }
}
