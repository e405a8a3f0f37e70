/*
 * Creates a TiffSLong8Type for a given TIFF type code, passing the code into the new instance.
 */
using SelneNo.FileFormats.Tiff;
using SelneNo.FileFormats.Tiff.InstanceFactory;
using SelneNo.FileFormats.Tiff.TiffTagTypes;

internal sealed class TiffSLong8TagCreator : ITiffTagCreator
{
    public TiffDataType CreateInstance(ushort typeCode)
    {
        return new TiffSLong8Type(typeCode);
    }
}
