/// <summary>
/// Resolves any TIFF tag id to a new TiffRawDataType built from that id.
/// </summary>
internal sealed class TiffTypeFactory : ITiffTypeResolver
{
    public TiffTypeFactory() { }

    public Aspose.PSD.FileFormats.Tiff.TiffDataType GetDataType(ushort tagId)
        => new TiffRawDataType(tagId);
}
