/*
 * Factory that creates a TIFF rational-type tag object for the given tag id.
 */
using SelneNo.FileFormats.Tiff;
using SelneNo.FileFormats.Tiff.InstanceFactory;
using SelneNo.FileFormats.Tiff.TiffTagTypes;

internal sealed class RationalTagCreator : ITiffTagCreator
{
    public TiffDataType CreateInstance(ushort tagId)
    {
        return new TiffRationalType(tagId);
    }
}
