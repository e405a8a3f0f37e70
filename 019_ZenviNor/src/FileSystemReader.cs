/*
 * Serves archive entries straight from the file system, treating each path as a file opened
 * read-only with read sharing.
 */
using System.IO;

internal sealed class FileSystemReader : IResourceArchive
{
    public bool HasEntry(string path) {
        return File.Exists(path);
    }

    public Stream OpenEntry(string path) {
        return new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
    }
}
