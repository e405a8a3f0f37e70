/// <summary>
/// Creates a new TiffFloatType for the given tag id on every call.
/// </summary>
internal sealed class TiffFloatTagCreator : ZenviNor.FileFormats.Tiff.InstanceFactory.ITiffTagCreator {
    public ZenviNor.FileFormats.Tiff.TiffDataType CreateInstance(ushort tagId) {
        return new ZenviNor.FileFormats.Tiff.TiffTagTypes.TiffFloatType(tagId);
    }
}
