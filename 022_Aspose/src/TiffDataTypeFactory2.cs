/*
 * Maps every tag id to a new ShortTiffTag, whatever the id.
 */
using Aspose.PSD.FileFormats.Tiff;

internal sealed class TiffDataTypeFactory2 : ITiffTypeResolver
{
	public TiffDataTypeFactory2()
	{
	}

	public TiffDataType GetDataType(ushort tagId)
	{
		return new ShortTiffTag(tagId);
	}
}
