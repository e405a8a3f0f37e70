/*
 * Creates a TiffShortType for the given tag id, whatever that id is.
 */
using ZenviNor.FileFormats.Tiff;
using ZenviNor.FileFormats.Tiff.InstanceFactory;
using ZenviNor.FileFormats.Tiff.TiffTagTypes;
internal sealed class TiffShortTagCreator : ITiffTagCreator
{
    public TiffDataType CreateInstance(ushort tagId)
    {
        return new TiffShortType(tagId);
    }
}
