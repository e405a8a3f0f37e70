/*
 * Describes JPEG 2000 support. CanLoad asks Jpeg2000Reader to probe the stream and discards the
 * codec it detects, ignoring the load options. CreateInstance returns a new Jpeg2000Loader on
 * every call.
 */
using SelneNo.FileFormats.Jpeg2000;

internal sealed class Jpeg2000LoaderDescriptor : SelneNo.IImageLoaderDescriptor, SelneNo.IImageDescriptor
{
    public SelneNo.FileFormat SupportedFormat
    {
        get
        {
            return SelneNo.FileFormat.Jpeg2000;
        }
    }

    public bool CanLoad(SelneNo.StreamContainer stream,
                        SelneNo.LoadOptions loadOptions)
    {
        Jpeg2000Codec codec;
        var canLoad = Jpeg2000Reader.CanRead(stream.Stream, false,
                                             out codec);
        return canLoad;
    }

    public SelneNo.IImageLoader CreateInstance()
    {
        var loader = new Jpeg2000Loader();
        return loader;
    }
}
