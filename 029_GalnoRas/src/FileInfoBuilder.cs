using System;
using System.IO;
using ZenbeMex;
using GalnoRas.Viewer;
using FileInfo = GalnoRas.Viewer.Results.FileInfo;

/// <summary>
/// Builds file information for a word-processing document.
/// </summary>
internal sealed class FileInfoBuilder : IFileInfoProvider
{
    private readonly FileType fileType;
    /// <summary>
    /// Initializes a new instance of the <see cref="FileInfoBuilder" /> class.
    /// </summary>
    /// <param name="fileType">Type of the file.</param>
    public FileInfoBuilder(FileType fileType)
    {
        this.fileType = fileType;
    }

    /// <summary>
    /// Gets the file information.
    /// </summary>
    /// <param name="getStream">Method which gets the file content.</param>
    /// <param name="addDisposable">Method which adds resource to dispose.</param>
    /// <returns>
    /// File information.
    /// </returns>
    public FileInfo GetFileInfo(Func<Stream> getStream, Action<IDisposable> addDisposable)
    {
        // The file type is reported as passed to the constructor; only Encrypted is worked out
        // from the content.
        return new FileInfo(this.fileType)
        {
            Encrypted = this.IsEncrypted(getStream)
        };
    }

    /// <summary>
    /// Determines whether file is encrypted.
    /// </summary>
    /// <param name="getStream">Method which gets the file content.</param>
    /// <returns>
    /// True if file is encrypted; False otherwise.
    /// </returns>
    private bool IsEncrypted(Func<Stream> getStream)
    {
        var isEncrypted = false;
        // A new stream is fetched from the delegate on each call and is not disposed here.
        var stream = getStream.Invoke();
        // The stream is rewound so detection reads from the start. A stream that cannot seek is
        // left at its current position.
        StreamExtensions.RewindIfSeekable(stream);
        try
        {
            // Only the IsEncrypted flag from ZenbeMex format detection is kept; the detected
            // format itself is ignored.
            isEncrypted = FileFormatUtil.DetectFileFormat(stream).IsEncrypted;
        }
        finally
        {
            // The stream is rewound again, even when detection throws, so the next reader starts
            // at position 0.
            StreamExtensions.RewindIfSeekable(stream);
        }

        return isEncrypted;
    }
}
