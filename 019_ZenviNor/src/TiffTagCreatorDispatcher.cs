/*
 * Tag 37500 gets a TiffTypedUndefinedValue, which is given no tag id; every other id gets a
 * TiffUndefinedType that carries it.
 */
using ZenviNor.FileFormats.Tiff;
using ZenviNor.FileFormats.Tiff.InstanceFactory;
internal sealed class TiffTagCreatorDispatcher : ITiffTagCreator
{
    public TiffDataType CreateInstance(ushort tagId)
    {
        if(tagId == 37500)
        {
            return new TiffTypedUndefinedValue();
        }
        return new ZenviNor.FileFormats.Tiff.TiffTagTypes.TiffUndefinedType(tagId);
    }
}
