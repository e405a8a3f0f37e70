/*
 * Abstract base that resolves a path to a DirectoryInfo and checks whether a path exists.
 */
using System.IO;

internal abstract class IFileLocator
{
    public abstract DirectoryInfo GetDirectory(string path);

    public abstract bool Exists(string path);
}
