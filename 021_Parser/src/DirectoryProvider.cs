using System.IO;

/// <summary>
/// Resolves directories on the local file system
/// </summary>
internal sealed class DirectoryProvider : PathResolver
{
    public override DirectoryInfo GetDirectory(string path)
    {
        // Creates the directory, including missing parents, and returns it; an existing directory
        // is returned unchanged.
        return Directory.CreateDirectory(path);
    }

    public override bool Exists(string path)
    {
        return Directory.Exists(path);
    }
}
