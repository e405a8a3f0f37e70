/*
 * Registers ICO loading: a stream is accepted only when IcoImage.IsValidIcoStream approves it,
 * with the load options ignored, and each CreateInstance call returns a new IcoImageLoader.
 */
using SelneNo;
using SelneNo.FileFormats.Ico;

internal sealed class IcoImageLoaderDescriptor : SelneNo.IImageLoaderDescriptor
{
    public SelneNo.FileFormat SupportedFormat
    {
        get { return SelneNo.FileFormat.Ico; }
    }

    public bool CanLoad(SelneNo.StreamContainer streamContainer, SelneNo.LoadOptions loadOptions)
    {
        return IcoImage.IsValidIcoStream(streamContainer);
    }

    public SelneNo.IImageLoader CreateInstance()
    {
        return new IcoImageLoader();
    }
}
