/// <summary>
/// Resolves every TIFF type code to a new SignedLongArrayTag built from that code.
/// </summary>
internal sealed class TiffDataTypeFactory3 : ITiffTypeResolver
{
    public TiffDataTypeFactory3()
    {
    }

    public Aspose.PSD.FileFormats.Tiff.TiffDataType GetDataType(ushort type)
    {
        return new SignedLongArrayTag(type);
    }
}
