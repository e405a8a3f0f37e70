/*
 * Tag factory that always returns a new TiffIfdType bound to the requested tag id.
 */
using SelneNo.FileFormats.Tiff;
using SelneNo.FileFormats.Tiff.InstanceFactory;
using SelneNo.FileFormats.Tiff.TiffTagTypes;

internal sealed class IfdTagCreator : ITiffTagCreator
{
    public TiffDataType CreateInstance(ushort tagId)
    {
        return new TiffIfdType(tagId);
    }
}
