/// <summary>
/// Tells the image loading layer that Avif is supported. CanLoad ignores loadOptions and asks a new
/// AvifImageLoader to check the stream, and CreateInstance returns a separate new loader on each
/// call.
/// </summary>
internal sealed class AvifLoaderDescriptor : SelneNo.IImageLoaderDescriptor, SelneNo.IImageDescriptor
{
    private readonly SelneNo.FileFormat supportedFormat = SelneNo.FileFormat.Avif;

    public AvifLoaderDescriptor()
    {
    }

    public SelneNo.FileFormat SupportedFormat
    {
        get
        {
            return supportedFormat;
        }
    }

    public bool CanLoad(SelneNo.StreamContainer stream, SelneNo.LoadOptions loadOptions)
    {
        AvifImageLoader loader = new AvifImageLoader();
        return loader.IsAvifStream(stream);
    }

    public SelneNo.IImageLoader CreateInstance()
    {
        return new AvifImageLoader();
    }
}
