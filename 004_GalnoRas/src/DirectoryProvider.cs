/*
 * GetDirectory creates the directory when it is missing and returns it; Exists only checks for it.
 */
using System.IO;

internal sealed class DirectoryProvider : IFileLocator
{
    public override DirectoryInfo GetDirectory(string path)
    {
        return Directory.CreateDirectory(path);
    }

    public override bool Exists(string path)
    {
        return Directory.Exists(path);
    }
}
