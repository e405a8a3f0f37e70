/*
 * Creates tag data objects: tag 37500 gets a CustomTiffType, and every other id gets an
 * undefined-type entry that keeps the id.
 */
using SelneNo.FileFormats.Tiff;
using SelneNo.FileFormats.Tiff.InstanceFactory;
using SelneNo.FileFormats.Tiff.TiffTagTypes;

internal sealed class TiffUndefinedTagCreator : ITiffTagCreator
{
	public TiffDataType CreateInstance(ushort tagId)
	{
		if (tagId == 37500)
		{
			return new CustomTiffType();
		}
		return new TiffUndefinedType(tagId);
	}
}
