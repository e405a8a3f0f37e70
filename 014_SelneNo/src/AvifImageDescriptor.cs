/*
 * Describes the AVIF loader: it reports FileFormat.Avif, answers CanLoad by asking a fresh
 * AvifImageLoader about the stream while ignoring the load options, and returns a new loader on
 * every CreateInstance call.
 */
using SelneNo;

internal sealed class AvifImageDescriptor : IImageLoaderDescriptor, IImageDescriptor
{
    private readonly FileFormat supportedFormat = FileFormat.Avif;

    public FileFormat SupportedFormat
    {
        get
        {
            return supportedFormat;
        }
    }

    public bool CanLoad(StreamContainer stream, LoadOptions loadOptions)
    {
        AvifImageLoader loader = new AvifImageLoader();
        return loader.CanLoad(stream);
    }

    public IImageLoader CreateInstance()
    {
        return new AvifImageLoader();
    }
}
