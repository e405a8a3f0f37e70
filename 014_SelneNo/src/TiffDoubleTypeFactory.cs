/// <summary>
/// Creates a new TiffDoubleType tag for the given tag identifier on each call.
/// </summary>
internal sealed class TiffDoubleTypeFactory : SelneNo.FileFormats.Tiff.InstanceFactory.ITiffTagCreator {
    public SelneNo.FileFormats.Tiff.TiffDataType CreateInstance(ushort tagId) {
        var tag = new SelneNo.FileFormats.Tiff.TiffTagTypes.TiffDoubleType(tagId);
        return tag;
    }
}
