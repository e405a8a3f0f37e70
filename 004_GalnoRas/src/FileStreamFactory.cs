/*
 * Opens output files for a fixed path, creating the parent directory first, and disposes the
 * streams it handed out.
 */
using GalnoRas.Viewer.Interfaces;
using System;
using System.Diagnostics;
using System.IO;

internal sealed class FileStreamFactory : IFileStreamFactory
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly String filePath;

    public FileStreamFactory(String filePath)
    {
        this.filePath = filePath;
    }

    public Stream CreateFileStream()
    {
        // A bare file name has no directory part, so no directory is created.
        String directory = Path.GetDirectoryName(this.filePath);
        if (!String.IsNullOrEmpty(directory))
        {
            PathUtilities.EnsureDirectory(directory);
        }

        // File.Create overwrites and truncates any existing file at the path.
        return File.Create(this.filePath);
    }

    public void ReleaseFileStream(Stream stream)
    {
        stream.Dispose();
    }
}
