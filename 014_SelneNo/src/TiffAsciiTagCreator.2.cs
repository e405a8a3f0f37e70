/*
 * Creates a TiffASCIIType tag data type for whatever type id it is given.
 */
using SelneNo.FileFormats.Tiff;
using SelneNo.FileFormats.Tiff.InstanceFactory;
using SelneNo.FileFormats.Tiff.TiffTagTypes;

internal sealed class TiffAsciiTagCreator : ITiffTagCreator
{
    public TiffDataType CreateInstance(ushort typeId)
    {
        return new TiffASCIIType(typeId);
    }
}
