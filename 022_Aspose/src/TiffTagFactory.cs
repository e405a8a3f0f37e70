/// <summary>
/// Creates a new signed-rational tag for any tag id it is given.
/// </summary>
internal sealed class TiffTagFactory : ITiffTypeResolver {
    public TiffTagFactory() {
    }
    public Aspose.PSD.FileFormats.Tiff.TiffDataType GetDataType(ushort tagId) {
        return new TiffSRationalTag(tagId);
    }
}
