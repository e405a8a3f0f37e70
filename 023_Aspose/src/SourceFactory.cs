/// <summary>
/// Reports Gif as its format, matches only ImageOptions directories, and returns a new ua on each
/// GetResource call.
/// </summary>
internal sealed class SourceFactory : IResourceProvider, IDirectoryProvider
{
    public ImageFormat2 GetDirectory => ImageFormat2.Gif;

    public SourceFactory()
    {
    }

    public bool Matches(DirectoryBase directory)
    {
        return directory is ImageOptions;
    }

    public FactoryBase GetResource()
    {
        return new ua();
    }
}
