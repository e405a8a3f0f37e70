/*
 * Tag factory that wraps the given TIFF type code in a TiffShortType.
 */
using SelneNo.FileFormats.Tiff;
using SelneNo.FileFormats.Tiff.InstanceFactory;
using SelneNo.FileFormats.Tiff.TiffTagTypes;

internal sealed class TiffShortTagCreator : ITiffTagCreator
{
    public TiffDataType CreateInstance(ushort typeByte)
    {
        return new TiffShortType(typeByte);
    }
}
