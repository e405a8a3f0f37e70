/*
 * Describes a loader with no specific format: CanLoad defers to ImageLoader.CanLoadImage, and
 * CreateInstance returns a new ImageLoader on every call.
 */
using Aspose.PSD;

internal sealed class FormatLoaderDescriptor : IImageLoaderDescriptor, IImageDescriptor
{
    public Aspose.PSD.FileFormat SupportedFormat
    {
        get
        {
            return Aspose.PSD.FileFormat.Undefined;
        }
    }

    public bool CanLoad(StreamContainer container, LoadOptions options)
    {
        return ImageLoader.CanLoadImage(container, options);
    }

    public IImageLoader CreateInstance()
    {
        return new ImageLoader();
    }
}
