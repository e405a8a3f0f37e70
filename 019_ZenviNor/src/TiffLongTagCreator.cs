/// <summary>
/// Returns a new TiffLongType bound to the given tag id on every call.
/// </summary>
internal sealed class TiffLongTagCreator : ZenviNor.FileFormats.Tiff.InstanceFactory.ITiffTagCreator
{
    public ZenviNor.FileFormats.Tiff.TiffDataType CreateInstance(ushort tagId)
    {
        return new ZenviNor.FileFormats.Tiff.TiffTagTypes.TiffLongType(tagId);
    }
}
