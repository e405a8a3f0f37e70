/*
 * Advertises WebP as its format and reports a stream as loadable only when WebPChunkEnumerator
 * validates its file header. Every CreateInstance call returns a new WebpLoader.
 */
using SelneNo;

/// <summary>
/// Represent a webp image instance loader.
/// </summary>
internal sealed class WebpLoaderDescriptor : IImageLoaderDescriptor, IImageDescriptor
{
    /// <inheritdoc />
    public FileFormat SupportedFormat => FileFormat.Webp;

    /// <inheritdoc />
    public bool CanLoad(StreamContainer source, LoadOptions options)
    {
        using (WebPChunkEnumerator headerReader = new WebPChunkEnumerator(source.Stream, options))
        {
            return headerReader.ValidateFileHeader();
        }
    }

    /// <inheritdoc />
    public IImageLoader CreateInstance()
    {
        return new WebpLoader();
    }
}
