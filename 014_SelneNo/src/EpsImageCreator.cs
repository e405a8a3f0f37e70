/// <summary>
/// Creates an EPS image object and sets its EPS type from the options, which must be EpsOptions or
/// the SubType read fails.
/// </summary>
[Label]
internal sealed class EpsImageCreator : SelneNo.IImageCreator
{
	public SelneNo.Image Create(SelneNo.StreamContainer stream, SelneNo.ImageOptionsBase options, int width, int height)
	{
		SelneNo.FileFormats.Eps.Consts.EpsType subType = (options as SelneNo.FileFormats.Eps.EpsOptions).SubType;
		SelneNo.FileFormats.Eps.EpsImage image = new SelneNo.FileFormats.Eps.EpsImage();
		image.SetEpsType(subType);
		return image;
	}
}
