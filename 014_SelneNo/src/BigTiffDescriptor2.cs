/*
 * Describes BigTiff image creation: SupportedFormat reports BigTiff, CanCreate accepts only
 * BigTiffOptions instances, and each CreateInstance call returns a new TiffImageCreator2.
 */
using SelneNo;
using SelneNo.ImageOptions;

internal sealed class BigTiffDescriptor2 : IImageCreatorDescriptor, IImageDescriptor
{
    public BigTiffDescriptor2() {}

    public FileFormat SupportedFormat
    {
        get
        {
            return FileFormat.BigTiff;
        }
    }

    public bool CanCreate(ImageOptionsBase a)
    {
        return a is BigTiffOptions;
    }

    public IImageCreator CreateInstance()
    {
        return new TiffImageCreator2();
    }
}
