/*
 * Creates TIFF float tag data types, passing the requested type id straight to TiffFloatType.
 */
using SelneNo.FileFormats.Tiff;
using SelneNo.FileFormats.Tiff.InstanceFactory;
using SelneNo.FileFormats.Tiff.TiffTagTypes;

internal sealed class FloatTagCreator : ITiffTagCreator
{
    public TiffDataType CreateInstance(ushort typeId)
    {
        ushort typeId_ = typeId;
        return new TiffFloatType(typeId_);
    }
}
