/// <summary>
/// Registers a Draco exporter: any DracoOptions are accepted, and Export2 returns a new
/// DracoExporter2 without looking at the image or options.
/// </summary>
internal sealed class DracoFormatHandler2 : IImageExporter3, ISegmentProvider
{
	/// <summary>
	/// GetSupportedFormats returns this array by reference, so every caller shares the one
	/// instance.
	/// </summary>
	private readonly ZenviNor.FileFormat[] supportedFormats = new ZenviNor.FileFormat[] { ZenviNor.FileFormat.Draco };
	public DracoFormatHandler2()
	{
	}
	
	[System.Runtime.CompilerServices.SpecialName]
	public ProductEdition[] GetSegments()
	{
		return new ProductEdition[] { ProductEdition.Draco };
	}

	[System.Runtime.CompilerServices.SpecialName]
	public ZenviNor.FileFormat[] GetSupportedFormats()
	{
		return supportedFormats;
	}

	public bool CanExport2(ZenviNor.Image image, ZenviNor.ImageOptions.ImageOptionsBase options)
	{
		return options is ZenviNor.ImageOptions.DracoOptions;
	}

	public IImageExporter Export2(ZenviNor.Image image, ZenviNor.ImageOptions.ImageOptionsBase options)
	{
		return new DracoExporter2();
	}
}
