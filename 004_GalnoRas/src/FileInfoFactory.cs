/*
 * Returns file info carrying only the file type fixed at construction. The stream getter and
 * release callback are not used, so no content is read.
 */
using System;
internal sealed class FileInfoFactory : IFileInfoLoader
{
    private readonly GalnoRas.Viewer.FileType fileType;
    public FileInfoFactory(GalnoRas.Viewer.FileType fileType)
    {
        this.fileType = fileType;
    }

    public GalnoRas.Viewer.Results.FileInfo LoadInfo(System.Func<System.IO.Stream> getStream, System.Action<System.IDisposable> release)
    {
        return new GalnoRas.Viewer.Results.FileInfo(fileType);
    }
}
