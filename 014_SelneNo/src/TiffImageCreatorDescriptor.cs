/*
 * Registers TIFF creation: only TiffOptions sources, including subclasses, are accepted, and each
 * CreateInstance call returns a new TiffImageCreator2.
 */
using SelneNo;
using SelneNo.FileFormats.Tiff;
using SelneNo.ImageOptions;

internal sealed class TiffImageCreatorDescriptor : SelneNo.IImageCreatorDescriptor
{
    public SelneNo.FileFormat SupportedFormat
    {
        get { return SelneNo.FileFormat.Tiff; }
    }

    public bool CanCreate(SelneNo.ImageOptionsBase source)
    {
        return source is SelneNo.ImageOptions.TiffOptions;
    }

    public SelneNo.IImageCreator CreateInstance()
    {
        return new TiffImageCreator2();
    }
}
