/*
 * Reports file information for a fixed file type, setting the encrypted flag by letting
 * Aspose.Cells detect the format of a stream obtained from the load function.
 */
using GalnoRas.Viewer;
using GalnoRas.Viewer.Results;
using System;

internal sealed class FileDescriber : IFileInfoProvider
{
    private readonly FileType _fileType;

    public FileDescriber(FileType fileType)
    {
        _fileType = fileType;
    }

    public FileInfo GetFileInfo(Func<System.IO.Stream> loadFunction, Action<IDisposable> attacher)
    {
        var info = new FileInfo(_fileType)
        {
            Encrypted = EncryptionExtension(loadFunction)
        };

        return info;
    }

    /// <summary>
    /// The stream is rewound before detection and again afterwards, even when detection throws, so
    /// a seekable stream ends at its start; it is not disposed here.
    /// </summary>
    private bool EncryptionExtension(Func<System.IO.Stream> loadFunction)
    {
        var baseStream = loadFunction.Invoke();
        StreamExtensions.RewindIfSeekable(baseStream);

        try
        {
            return Aspose.Cells.FileFormatUtil.DetectFileFormat(baseStream).IsEncrypted;
        }
        finally
        {
            StreamExtensions.RewindIfSeekable(baseStream);
        }
    }
}
