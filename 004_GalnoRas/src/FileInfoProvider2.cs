/*
 * Builds file information for the given type whose only detected property is whether the file is
 * encrypted, found through the Aspose.Cells format detection.
 */
using System;

internal sealed class FileInfoProvider2 : IFileInfoLoader
{
    private readonly GalnoRas.Viewer.FileType fileType;

    public FileInfoProvider2(GalnoRas.Viewer.FileType fileType)
    {
        this.fileType = fileType;
    }

    public GalnoRas.Viewer.Results.FileInfo LoadInfo(Func<System.IO.Stream> streamFactory, Action<IDisposable> streamDisposer)
    {
        var info = new GalnoRas.Viewer.Results.FileInfo(fileType);
        info.Encrypted = IsEncrypted(streamFactory);
        return info;
    }

    private bool IsEncrypted(Func<System.IO.Stream> streamFactory)
    {
        var stream = streamFactory();
        // Rewinding before and after detection lets later code read the same stream again from the
        // start.
        StreamHelpers2.RewindIfSeekable(stream);
        try
        {
            return Aspose.Cells.FileFormatUtil.DetectFileFormat(stream).IsEncrypted;
        }
        finally
        {
            StreamHelpers2.RewindIfSeekable(stream);
        }
    }
}
