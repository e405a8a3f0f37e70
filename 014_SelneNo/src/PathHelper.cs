using System;
using System.Reflection;
using System.IO;

internal sealed class PathHelper
{
    private static bool runningFromTestSuit = false;

    /// <summary>
    /// Resolves filePath against the project root found by walking up from the folder of the
    /// executing assembly.
    /// </summary>
    public static string GetAssemblyRelativePath(string filePath)
    {
        Uri uri = new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase);
        string path = FindProjectRoot(Path.GetDirectoryName(uri.LocalPath));
        return Path.Combine(path, filePath);
    }

    /// <summary>
    /// Keeps the folder and swaps the extension for "_out.psd", so "img.png" becomes "img_out.psd".
    /// </summary>
    public static string GetBackupPath(string fileFullPath)
    {
        FileInfo newFile = new FileInfo(fileFullPath);
        string directoryFullName = newFile.Directory.FullName;
        string newFileName = newFile.Name.Substring(0, newFile.Name.Length - newFile.Extension.Length);
        return Path.Combine(directoryFullName, newFileName + "_out.psd");
    }

    public static string GetResourcePath(string path)
    {
        // Resource and temp paths both resolve under "Resources/" at the project root.
        path = Path.Combine("Resources/", path);
        return GetAssemblyRelativePath(path);
    }

    public static string GetTempPath(string path)
    {
        path = Path.Combine("Resources/", path);
        return GetAssemblyRelativePath(path);
    }

    public static string CombinePaths(string srcDir, string[] directoryNamesAndFileName)
    {
        var path = srcDir;
        path = Path.Combine(path, CombineAll(directoryNamesAndFileName));

        return path;
    }

    /// <summary>
    /// Uses the first string and all next strings in the array to create a path
    /// Note that the target file name shouldn't be empty
    /// If any of the strings is empty, it wouldn't be added to the path
    /// </summary>
    /// <param name="paths">The array of paths</param>
    /// <returns>The combined path</returns>
    public static string CombineAll(string[] paths)
    {
        // Null or empty input gives an empty string. The first element is kept even if empty,
        // while later empty ones are skipped, so {"a", "", "b"} becomes "a/b". Path.Combine drops
        // everything before a rooted later element.
        if (paths == null || paths.Length == 0)
            return string.Empty;

        string combindedPath = paths[0];

        for (int i = 1; i < paths.Length; i++)
        {
            if (!string.IsNullOrEmpty(paths[i]))
                combindedPath = Path.Combine(combindedPath, paths[i]);
        }

        return combindedPath;
    }

    /// <summary>
    /// Gets product root folder path.
    /// </summary>
    public static string FindProjectRoot(string startDirectory)
    {
        // Walks up from startDirectory and stops at the first folder that holds all three marker
        // subfolders. It throws if none is found before the root.
        DirectoryInfo dir = new DirectoryInfo(startDirectory);
        int c;

        string[] DirNames = new string[] { "Imaging", "Tests", "AsposeTests" };

        // Reversed loop, starting from the leaf item
        while (dir != null)
        {
            // For each leaf, check the marker sub-folders existence
            DirectoryInfo[] subDirs = dir.GetDirectories();

            c = 0;
            foreach (var sd in subDirs)
            {
                // If yes, return the directory
                if (Array.IndexOf(DirNames, sd.Name) > -1)
                    c++;
            }

            // Every marker must be present. Names within one folder are distinct, so c cannot
            // exceed the array length.
            if (c == DirNames.Length)
                break;
            else
                dir = dir.Parent;
        }

        if (dir == null)
            throw new DirectoryNotFoundException("Product root folder was not found. Maybe it was renamed or some folder is missing");

        return dir.FullName;
    }

    /// <summary>
    /// Wrapper for <see cref="Directory.GetFiles(string, string,SearchOption)"/>
    /// </summary>
    /// <param name="path">The directory to search in.</param>
    /// <param name="searchPattern">
    /// The search string to match against the names of files in path.
    /// This parameter can contain a combination ofvalid literal path and wildcard (* and ?) characters.
    /// </param>
    /// <param name="searchOption">
    /// One of the enumeration values that specifies whether the search operation should include all subdirectories
    /// or only the current directory.
    /// </param>
    /// <returns>
    /// An array of strings representing the full file path of the matching files in <paramref name="path"/> directory.
    /// </returns>
    public static string[] GetFilesBySearch(string path, string searchPattern, SearchOption searchOption)
    {
        return Directory.GetFiles(path, searchPattern, searchOption);
    }

    /// <summary>
    /// Wrapper for <see cref="DirectoryInfo.GetFiles(string,SearchOption)"/>
    /// </summary>
    /// <param name="dirInfo">The directory to search in.</param>
    /// <param name="searchPattern">
    /// The search string to match against the names of files in path.
    /// This parameter can contain a combination ofvalid literal path and wildcard (* and ?) characters.
    /// </param>
    /// <param name="searchOption">
    /// One of the enumeration values that specifies whether the search operation should include all subdirectories
    /// or only the current directory.
    /// </param>
    /// <returns>
    /// An array of file infos for the matching files in <paramref name="dirInfo"/> directory.
    /// </returns>
    public static FileInfo[] GetFileInfos(DirectoryInfo dirInfo, string searchPattern, SearchOption searchOption)
    {
        return dirInfo.GetFiles(searchPattern, searchOption);
    }

    /// <summary>
    /// Set <see cref="runningFromTestSuit"/> to true.
    /// </summary>
    public static void EnableSuppression()
    {
        runningFromTestSuit = true;
    }

    /// <summary>
    /// Set <see cref="runningFromTestSuit"/> to false.
    /// </summary>
    public static void DisableSuppression()
    {
        runningFromTestSuit = false;
    }

    public static string EnsureDirectoryAndGetPath(string srcDir, string[] paths)
    {
        // Output goes under <root>/Tests/OUT/<paths...>. CreateDirectory also creates any missing
        // intermediate folders.
        string outFilepath = GetAssemblyRelativePath(CombineAll(new string[] { "Tests", "OUT" }));

        foreach (string path in paths)
        {
            outFilepath = Path.Combine(outFilepath, path);
        }
        if (!Directory.Exists(outFilepath))
        {
            Directory.CreateDirectory(outFilepath);
        }
        // Only the file name of srcDir is kept, not its folder.
        return Path.Combine(outFilepath, Path.GetFileName(srcDir));
    }

    /// <summary>
    /// Uses the array of directory names to create a path
    /// </summary>
    /// <param name="paths">The array of directory names.</param>
    /// <returns>The combined path</returns>
    public static string EnsureDirectory(string[] paths)
    {
        // Same folder rule as EnsureDirectoryAndGetPath, but returns the folder itself.
        string outFilepath = GetAssemblyRelativePath(CombineAll(new string[] { "Tests", "OUT" }));

        foreach (string path in paths)
        {
            outFilepath = Path.Combine(outFilepath, path);
        }
        if (!Directory.Exists(outFilepath))
        {
            Directory.CreateDirectory(outFilepath);
        }
        return outFilepath;
    }

    /// <summary>
    /// Returns a case-sensitive path.
    /// </summary>
    /// <param name="path">The path to check</param>
    /// <returns>Case-sensitive version of <paramref name="path"/></returns>
    public static string ResolveCaseInsensitivePath(string path)
    {
        // Do not bother under Windows, as it is transparent
        // If it is already a file, no point to loop through the directory
        if (System.Environment.OSVersion.Platform < PlatformID.Unix || File.Exists(path))
            return path;

        // Returns the first entry in the folder that equals path ignoring case. If there is no
        // match or an IOException occurs, the input is returned unchanged.
        try
        {
            // Get the files
            string[] matches = Directory.GetFiles(Path.GetDirectoryName(path), "*", SearchOption.TopDirectoryOnly);

            // Check if the file name exists as provided
            if (matches.Length > 0)
            {
                foreach (string f in matches)
                {
                    if (f.Equals(path, StringComparison.OrdinalIgnoreCase))
                        return f;
                }
            }
        }
        catch (IOException)
        {
            // Can't really do much if there is some exception
        }

        // Fall back to given input
        return path;
    }
}
