using System.IO;

internal static class PathUtil
{
    /// <summary>
    /// Creates the directory, with its parents, when it does not exist yet.
    /// </summary>
    internal static void EnsureDirectory(string path)
    {
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }
    }
}
