/// <summary>
/// Registers an FBX exporter under two product editions. CanExport2 accepts only FbxOptions, and
/// Export2 returns a new FbxExporter, ignoring the image and options.
/// </summary>
internal sealed class FbxFormatHandler : IImageExporter3, ISegmentProvider
{
	/// <summary>
	/// Every GetSupportedFormats caller gets this same array instance, while GetSegments builds a
	/// fresh one on each call.
	/// </summary>
	private readonly ZenviNor.FileFormat[] supportedFormats = new ZenviNor.FileFormat[] { ZenviNor.FileFormat.FBX };
	public FbxFormatHandler()
	{
	}
	
	[System.Runtime.CompilerServices.SpecialName]
	public ProductEdition[] GetSegments()
	{
		return new ProductEdition[] { ProductEdition.Paper_to_CAD, ProductEdition.FBX };
	}

	[System.Runtime.CompilerServices.SpecialName]
	public ZenviNor.FileFormat[] GetSupportedFormats()
	{
		return supportedFormats;
	}

	public bool CanExport2(ZenviNor.Image image, ZenviNor.ImageOptions.ImageOptionsBase options)
	{
		if (options is ZenviNor.ImageOptions.FbxOptions)
		{
			return true;
		}
		return false;
	}

	public IImageExporter Export2(ZenviNor.Image image, ZenviNor.ImageOptions.ImageOptionsBase options)
	{
		return new FbxExporter();
	}
}
