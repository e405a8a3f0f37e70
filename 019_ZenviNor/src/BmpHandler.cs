/// <summary>
/// Pairs the BMP format with BitmapSaveOptions. Construction registers those options, Matches
/// accepts a non-null image only with them, and exporting uses a new BmpExporter.
/// </summary>
internal sealed class BmpHandler : ICadFilterWithCriteria, IDataProvider
{
	internal BmpHandler()
	{
		HandlerRegistry9.RegisterHandler(ResourceStrings2.GetString(-923312065), new BitmapSaveOptions());
	}

	public ImageFormat5 GetFormat()
	{
		return ImageFormat5.Bmp;
	}

	public bool Matches(CadRasterImage2 image, ImageBase options)
	{
		if (options is BitmapSaveOptions)
		{
			return image != null;
		}
		return false;
	}

	public IExporter GetFilterResult()
	{
		return new BmpExporter();
	}
}
