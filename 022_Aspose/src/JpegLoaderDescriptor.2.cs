/*
 * Advertises JPEG loading: a stream is accepted only when it passes the header test and then the
 * scan-marker test, and each accepted load gets a new JpegImageLoader.
 */
using Aspose.PSD;

internal sealed class JpegLoaderDescriptor : IImageLoaderDescriptor, IImageDescriptor
{
    public FileFormat SupportedFormat
    {
        get
        {
            return FileFormat.Jpeg;
        }
    }

    public bool CanLoad(StreamContainer streamContainer, LoadOptions loadOptions)
    {
        return JpegImageLoader.IsJpegHeader(streamContainer) && JpegImageLoader.HasScanMarker(streamContainer);
    }

    public IImageLoader CreateInstance()
    {
        return new JpegImageLoader();
    }
}
