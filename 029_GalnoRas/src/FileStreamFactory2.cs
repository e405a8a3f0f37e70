/*
 * Creates the output file at a fixed path, first creating the parent directory when the path names
 * one, and disposes streams that are handed back.
 */
using System.IO;

using GalnoRas.Viewer.Interfaces;

internal sealed class FileStreamFactory2 : IFileStreamFactory
{
    private readonly string filePath;

    public FileStreamFactory2(string path)
    {
        filePath = path;
    }

    public Stream CreateFileStream()
    {
        string directoryName = Path.GetDirectoryName(filePath);
        if (!string.IsNullOrEmpty(directoryName))
        {
            PathUtil.EnsureDirectory(directoryName);
        }
        // File.Create overwrites any existing file at this path.
        return File.Create(filePath);
    }

    public void ReleaseFileStream(Stream stream)
    {
        stream.Dispose();
    }
}
