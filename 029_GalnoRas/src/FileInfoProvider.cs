/// <summary>
/// Builds a FileInfo for the file type given at construction and sets Encrypted by asking
/// Aspose.Slides for presentation info read from the supplied stream.
/// </summary>
internal sealed class FileInfoProvider : IFileInfoProvider
{
    private readonly GalnoRas.Viewer.FileType fileType;

    public FileInfoProvider(GalnoRas.Viewer.FileType fileType)
    {
        this.fileType = fileType;
    }

    public GalnoRas.Viewer.Results.FileInfo GetFileInfo(
      System.Func<System.IO.Stream> getStream,
      System.Action<System.IDisposable> registerDisposable)
    {
        return new GalnoRas.Viewer.Results.FileInfo(this.fileType)
        {
            Encrypted = IsEncrypted(getStream)
        };
    }

    private bool IsEncrypted(System.Func<System.IO.Stream> getStream)
    {
        bool encrypted = false;
        System.IO.Stream stream = (System.IO.Stream)getStream();
        // Rewinds before reading so detection starts at the beginning, and rewinds again in
        // finally so later readers also start there even when detection throws.
        StreamExtensions.RewindIfSeekable(stream);
        try
        {
            encrypted = Aspose.Slides.PresentationFactory.Instance.GetPresentationInfo(stream).IsEncrypted;
        }
        finally
        {
            StreamExtensions.RewindIfSeekable(stream);
        }
        return encrypted;
    }
}
