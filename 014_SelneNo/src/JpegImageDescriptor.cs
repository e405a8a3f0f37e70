/*
 * Claims JPEG and accepts a stream only when it is recognised as JPEG and also contains scan data;
 * loaders are created fresh.
 */
using SelneNo;

internal sealed class JpegImageDescriptor : IImageLoaderDescriptor, IImageDescriptor
{
    public FileFormat SupportedFormat
    {
        get
        {
            return FileFormat.Jpeg;
        }
    }

    public bool CanLoad(StreamContainer stream, LoadOptions loadOptions)
    {
        return JpegImageLoader.IsJpegStream(stream) && JpegImageLoader.ContainsScanData(stream);
    }

    public IImageLoader CreateInstance()
    {
        return new JpegImageLoader();
    }
}
