/*
 * Resolves every tag id to a new ShortArrayTag for that id, whatever the tag.
 */
using Aspose.PSD.FileFormats.Tiff;

internal sealed class TiffDataTypeFactory : ITiffTypeResolver
{
	public TiffDataTypeFactory()
	{
	}

	public TiffDataType GetDataType(ushort tagId)
	{
		return new ShortArrayTag(tagId);
	}
}
