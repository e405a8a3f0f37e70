/// <summary>
/// Resolves every tag type to a new RationalArrayTag built from that tag type.
/// </summary>
internal sealed class TiffDataTypeFactory6 : ITiffTypeResolver
{
    public TiffDataTypeFactory6()
    {
    }

	public Aspose.PSD.FileFormats.Tiff.TiffDataType GetDataType(ushort tagType)
    {
		return new RationalArrayTag(tagType);
	}
}
