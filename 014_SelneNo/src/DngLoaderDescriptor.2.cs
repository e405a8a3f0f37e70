/*
 * Registers DNG support: it reports FileFormat.Dng, answers CanLoad by delegating to
 * DngImage.dlit, and creates a new ImageLoader for each request.
 */
using SelneNo;
using SelneNo.FileFormats.Dng;

internal sealed class DngLoaderDescriptor : IImageLoaderDescriptor, IImageDescriptor
{
    public DngLoaderDescriptor()
    {
    }

    public FileFormat SupportedFormat
    {
        get
        {
            return FileFormat.Dng;
        }
    }

    public bool CanLoad(StreamContainer stream, LoadOptions loadOptions)
    {
        return DngImage.dlit(stream, loadOptions);
    }

    public IImageLoader CreateInstance()
    {
        return new ImageLoader();
    }
}
