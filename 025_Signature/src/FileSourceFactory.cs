/// <summary>
/// Builds a FileInfoSource from a path by wrapping it in System.IO.FileInfo, without checking that
/// the file exists.
/// </summary>
internal sealed class FileSourceFactory : SourceFactory
{
    public FileSourceFactory() : base()
    {
    }

    public DocumentSource CreateSource(string path)
    {
        return new FileInfoSource(new System.IO.FileInfo(path));
    }
}
