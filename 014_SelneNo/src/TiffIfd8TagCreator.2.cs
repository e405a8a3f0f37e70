/*
 * Creates a TiffIfd8Type for whatever tag id is passed to CreateInstance.
 */
using SelneNo.FileFormats.Tiff;
using SelneNo.FileFormats.Tiff.InstanceFactory;
using SelneNo.FileFormats.Tiff.TiffTagTypes;

internal sealed class TiffIfd8TagCreator : ITiffTagCreator
{
	public TiffDataType CreateInstance(ushort tagId)
	{
		return new TiffIfd8Type(tagId);
	}
}
