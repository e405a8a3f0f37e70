/// <summary>
/// Creates a new TiffSByteType for the given tag id on each call.
/// </summary>
internal sealed class SByteTagCreator:ZenviNor.FileFormats.Tiff.InstanceFactory.ITiffTagCreator
{
    public ZenviNor.FileFormats.Tiff.TiffDataType CreateInstance(ushort tagId)
    {
        return new ZenviNor.FileFormats.Tiff.TiffTagTypes.TiffSByteType(tagId);
    }
}
