/*
 * Creates a new ASCII-typed TIFF tag value for the given tag type code on each call.
 */
using SelneNo.FileFormats.Tiff;
using SelneNo.FileFormats.Tiff.InstanceFactory;
using SelneNo.FileFormats.Tiff.TiffTagTypes;

internal sealed class TiffAsciiTagCreator : ITiffTagCreator
{
    public TiffDataType CreateInstance(ushort tagType)
    {
        return new TiffASCIIType(tagType);
    }
}
