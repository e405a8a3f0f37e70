/*
 * Creates a TiffLongType for the tag type code passed to it.
 */
using SelneNo.FileFormats.Tiff;
using SelneNo.FileFormats.Tiff.InstanceFactory;
using SelneNo.FileFormats.Tiff.TiffTagTypes;

internal sealed class TiffLongTagCreator : ITiffTagCreator
{
    public TiffDataType CreateInstance(ushort type)
    {
        return new TiffLongType(type);
    }
}
