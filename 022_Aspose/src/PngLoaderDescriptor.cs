/*
 * Describes PNG loading: CanLoad accepts a stream only when it has a PNG signature, ignoring the
 * load options, and CreateInstance returns a new PngImageLoader each call.
 */
using Aspose.PSD;

internal sealed class PngLoaderDescriptor : IImageLoaderDescriptor, IImageDescriptor
{
    public PngLoaderDescriptor()
    {
    }

    public FileFormat SupportedFormat
    {
        get
        {
            return FileFormat.Png;
        }
    }

    public bool CanLoad(StreamContainer streamContainer, LoadOptions loadOptions)
    {
        return PngImageLoader.HasPngSignature(streamContainer);
    }

    public IImageLoader CreateInstance()
    {
        return new PngImageLoader();
    }
}
