/*
 * Says whether TIFF creation is supported and makes the creator that does it.
 */
using SelneNo;
using SelneNo.ImageOptions;

/// <summary>
/// Image creator descriptor impl.
/// </summary>
internal sealed class TiffCreatorDescriptor : IImageCreatorDescriptor, IImageDescriptor
{
    public TiffCreatorDescriptor()
    {
    }

    public FileFormat SupportedFormat
    {
        get { return FileFormat.Tiff; }
    }

    public bool CanCreate(ImageOptionsBase options)
    {
        // Only TiffOptions and its subclasses are accepted.
        return options is TiffOptions;
    }

    public IImageCreator CreateInstance()
    {
        return new TiffImageCreator();
    }
}
