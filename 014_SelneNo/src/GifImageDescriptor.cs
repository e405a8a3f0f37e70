using SelneNo;

/// <summary>
///     Gif image loader descriptor
/// </summary>
internal sealed class GifImageDescriptor : IImageLoaderDescriptor, IImageDescriptor
{
    public FileFormat SupportedFormat
    {
        get { return FileFormat.Gif; }
    }

    /// <summary>
    ///     Checks if image can be loaded by current descriptor
    /// </summary>
    /// <param name="streamContainer">StreamContainer to check</param>
    /// <param name="options">Specific image loading options</param>
    /// <returns>
    ///     <c>True</c> - if image can be loaded by current image descriptor; otherwise <c>False</c>
    /// </returns>
    public bool CanLoad(StreamContainer streamContainer, LoadOptions options)
    {
        // The stream can be loaded exactly when a GIF screen descriptor can be read from it. Any
        // non-null result counts.
        return GifScreenDescriptor.Read(streamContainer, true) != null;
    }

    public IImageLoader CreateInstance()
    {
        return new ExternalImageLoader();
    }
}
