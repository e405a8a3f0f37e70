/*
 * Maps any tag id to a new RawTiffDataType for that id, with no lookup or validation.
 */
using Aspose.PSD.FileFormats.Tiff;

internal sealed class TiffTypeResolver : ITiffTypeResolver
{
	public TiffTypeResolver()
	{
	}

	public TiffDataType GetDataType(ushort tagId)
	{
		return new RawTiffDataType(tagId);
	}
}
