/// <summary>
/// Maps every TIFF type code to a new LongArrayTiffTag built from that code.
/// </summary>
internal sealed class TiffDataTypeFactory5 : ITiffTypeResolver
{
	public TiffDataTypeFactory5()
	{
	}

	public Aspose.PSD.FileFormats.Tiff.TiffDataType GetDataType(ushort typeIn)
	{
		return new LongArrayTiffTag(typeIn);
	}
}
