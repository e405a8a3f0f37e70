/// <summary>
/// Advertises the Tga format, accepts only TgaOptions, and creates a new TgaImageCreator on each
/// request.
/// </summary>
internal sealed class TgaImageDescriptor : SelneNo.IImageCreatorDescriptor, SelneNo.IImageDescriptor
{
	public SelneNo.FileFormat SupportedFormat => SelneNo.FileFormat.Tga;

	public bool CanCreate(SelneNo.ImageOptionsBase options)
	{
		return options is SelneNo.ImageOptions.TgaOptions;
	}

	public SelneNo.IImageCreator CreateInstance()
	{
		return new TgaImageCreator();
	}
}
