/*
 * Factory that builds a new TiffSShortType for the given tag id on each call.
 */
using ZenviNor.FileFormats.Tiff.InstanceFactory;
using ZenviNor.FileFormats.Tiff.TiffTagTypes;
internal sealed class SignedShortTagCreator : ITiffTagCreator
{
	public global::ZenviNor.FileFormats.Tiff.TiffDataType CreateInstance(ushort tagId)
	{
		return new TiffSShortType(tagId);
	}
}
