/// <summary>
/// Identifies the BMP format, accepts only images that are BitmapSaveOptions, and returns a new
/// BmpImageFactory on each GetOwner call.
/// </summary>
internal sealed class BmpFormatHandler : ICadMatchable, IDataProvider
{
	public ImageFormat5 GetImageFormat()
	{
		return ImageFormat5.Bmp;
	}

	public bool Accepts(ImageBase image)
	{
		return image is BitmapSaveOptions;
	}

	public IEntityFactory2 GetOwner()
	{
		return new BmpImageFactory();
	}
}
