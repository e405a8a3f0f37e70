/*
 * Collects file paths under a directory, either its direct files only or, recursively, those of
 * every subdirectory as well.
 */
using System.Collections.Generic;

internal static class FileLister
{
    public static List<string> ListFiles(string path, bool subDirectories)
    {
        List<string> result = new List<string>();
        if (subDirectories)
        {
            FillAllFiles(result, path);
        }
        else
        {
            result.AddRange(System.IO.Directory.GetFiles(path));
        }

        return result;
    }

    /// <summary>
    /// Depth-first: a directory's own files are added before descending into each of its
    /// subdirectories.
    /// </summary>
    private static void FillAllFiles(List<string> files, string path)
    {
        files.AddRange(System.IO.Directory.GetFiles(path));
        foreach (string dir in System.IO.Directory.GetDirectories(path))
        {
            FillAllFiles(files, dir);
        }
    }
}
