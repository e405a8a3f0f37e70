using System.IO;

/// <summary>
/// Resolves directories and checks access to paths.
/// </summary>
internal abstract class FileLocator
{
    /// <summary>
    /// Subclasses decide how a path maps to a directory and whether it can be accessed.
    /// </summary>
    public abstract DirectoryInfo ResolveDirectory(string path);

    public abstract bool CanAccess(string path);

    protected FileLocator()
    {
    }
}
