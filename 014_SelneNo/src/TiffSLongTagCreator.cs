/// <summary>
/// Creates a new TiffSLongType for the given tag id on each call and returns it as TiffDataType.
/// </summary>
internal sealed class TiffSLongTagCreator : SelneNo.FileFormats.Tiff.InstanceFactory.ITiffTagCreator
{
	public SelneNo.FileFormats.Tiff.TiffDataType CreateInstance(ushort tagId)
	{
		SelneNo.FileFormats.Tiff.TiffTagTypes.TiffSLongType tag = new SelneNo.FileFormats.Tiff.TiffTagTypes.TiffSLongType(tagId);

		return tag;
	}
}
