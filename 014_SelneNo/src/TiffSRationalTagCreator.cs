/*
 * Builds a TiffSRationalType for the given tag id as this type's ITiffTagCreator.
 */
using SelneNo.FileFormats.Tiff;
using SelneNo.FileFormats.Tiff.TiffTagTypes;

internal sealed class TiffSRationalTagCreator : InstanceFactory.ITiffTagCreator
{
    public TiffDataType CreateInstance(ushort type)
    {
        ushort tagId = type;
        TiffDataType instance = new TiffSRationalType(tagId);
        return instance;
    }
}
