/*
 * Creates a TiffByteType for the given tag id each time it is called.
 */
using SelneNo.FileFormats.Tiff;
using SelneNo.FileFormats.Tiff.InstanceFactory;
using SelneNo.FileFormats.Tiff.TiffTagTypes;

internal sealed class TiffByteTypeCreator : ITiffTagCreator
{
	public TiffDataType CreateInstance(ushort tagId)
	{
		return new TiffByteType(tagId);
	}
}
