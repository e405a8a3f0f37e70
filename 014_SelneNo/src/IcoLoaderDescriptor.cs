using SelneNo;
using SelneNo.FileFormats.Ico;

internal sealed class IcoLoaderDescriptor : SelneNo.IImageLoaderDescriptor
{
    public FileFormat SupportedFormat
    {
        get { return FileFormat.Ico; }
    }

    public bool CanLoad(StreamContainer stream, SelneNo.LoadOptions loadOptions)
    {
        // Load options are ignored, so the decision depends only on the stream content.
        return IcoImage.CanLoad(stream);
    }

    public IImageLoader CreateInstance()
    {
        return new IcoLoader();
    }
}
