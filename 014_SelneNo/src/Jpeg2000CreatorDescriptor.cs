/*
 * Describes the JPEG 2000 image creator: it reports that format, accepts only Jpeg2000Options or
 * its subclasses, and returns a new Jpeg2000ImageCreator on each call.
 */
using SelneNo;
using SelneNo.ImageOptions;

/// <summary>
/// Represents a <see cref="T:SelneNo.FileFormats.Jpeg2000.Jpeg2000Image" /> creator descriptor.
/// </summary>
internal sealed class Jpeg2000CreatorDescriptor : IImageCreatorDescriptor, IImageDescriptor
{
    #region IImageDescriptor Members

    public FileFormat SupportedFormat
    {
        get {
            return FileFormat.Jpeg2000;
        }
    }

    #endregion

    #region IImageCreatorDescriptor Members

    public bool CanCreate(ImageOptionsBase imageOptions)
    {
        // Null options yield false.
        return (imageOptions is Jpeg2000Options);
    }

    public IImageCreator CreateInstance()
    {
        return new Jpeg2000ImageCreator();
    }

    #endregion
}
