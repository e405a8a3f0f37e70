/*
 * Wraps System.IO calls for the directory separator, path root, file existence, file name,
 * extension and directory, and returns each framework result unchanged. Only GetFileName checks
 * for null itself and returns null without calling Path.
 */
using System;
using System.IO;

internal sealed class PathUtil
{
    internal static char DirectorySeparator()
    {
        return Path.DirectorySeparatorChar;
    }

    internal static String GetRoot(String path)
    {
        return Path.GetPathRoot(path);
    }

    internal static bool FileExists(String path)
    {
        return File.Exists(path);
    }

    internal static String GetFileName(String path)
    {
        if (path == null)
        {
            return null;
        }
        return Path.GetFileName(path);
    }

    internal static String GetExtension(String path)
    {
        return Path.GetExtension(path);
    }

    internal static String GetDirectory(String path)
    {
        return Path.GetDirectoryName(path);
    }
}
