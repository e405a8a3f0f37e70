/*
 * Each CreateInstance call creates a new TiffLongType for the given tag id.
 */
using SelneNo.FileFormats.Tiff;
using SelneNo.FileFormats.Tiff.InstanceFactory;
using SelneNo.FileFormats.Tiff.TiffTagTypes;
internal sealed class TiffLongTagCreator : ITiffTagCreator
{
    public TiffLongTagCreator()
    {
    }

    public TiffDataType CreateInstance(ushort tagId)
    {
        return new TiffLongType(tagId);
    }
}
