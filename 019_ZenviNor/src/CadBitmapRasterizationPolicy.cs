/// <summary>
/// Accepts an export only when the base format accepts it and the vector rasterization options ask
/// for content as a bitmap, then returns a new vector image renderer.
/// </summary>
internal sealed class CadBitmapRasterizationPolicy : PdfImageFormatBase
{
	public override bool CanExport2(ZenviNor.Image image, ZenviNor.ImageOptions.ImageOptionsBase options)
	{
		if (base.CanExport2(image, options))
		{
			return options.VectorRasterizationOptions.ContentAsBitmap;
		}
		return false;
	}

	public override IImageExporter Export2(ZenviNor.Image image, ZenviNor.ImageOptions.ImageOptionsBase options)
	{
		return new VectorImageRenderer();
	}
}
