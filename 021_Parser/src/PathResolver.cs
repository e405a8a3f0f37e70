/*
 * Abstract path lookup that maps a path to a DirectoryInfo and reports whether a path exists.
 */
using System.IO;

internal abstract class PathResolver
{
    public abstract DirectoryInfo GetDirectory(string path);
    public abstract bool Exists(string path);
}
