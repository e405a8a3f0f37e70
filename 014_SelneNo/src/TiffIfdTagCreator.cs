using SelneNo.FileFormats.Tiff;
using SelneNo.FileFormats.Tiff.InstanceFactory;
using SelneNo.FileFormats.Tiff.TiffTagTypes;

internal sealed class TiffIfdTagCreator : ITiffTagCreator
{
    /// <summary>
    /// Creates new instance of <see cref="TiffDataType"/> based on typeCode 
    /// </summary>
    public TiffDataType CreateInstance(ushort typeCode)
    {
        return new TiffIfdType(typeCode);
    }
}
