/*
 * Describes JPEG 2000 loading. CanLoad probes the container's stream for a codec and ignores both
 * the options and the codec it finds, and CreateInstance returns a new loader on each call.
 */
using SelneNo;
using SelneNo.FileFormats.Jpeg2000;
using SelneNo.FileFormats.Jpeg2000.Interface;

internal sealed class Jpeg2000LoaderDescriptor : IImageLoaderDescriptor, IImageDescriptor
{
    public FileFormat SupportedFormat
    {
        get
        {
            return SelneNo.FileFormat.Jpeg2000;
        }
    }

    public bool CanLoad(StreamContainer container, LoadOptions options)
    {
        Jpeg2000Codec codec;
        return Jpeg2000Loader2.TryDetectCodec(container.Stream, false, out codec);
    }

    public IImageLoader CreateInstance()
    {
        return new Jpeg2000ImageLoader();
    }
}
