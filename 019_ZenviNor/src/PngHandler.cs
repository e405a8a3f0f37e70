/// <summary>
/// Reports the Png format, accepts only PngOptions images, and hands out a fresh ContentFactory.
/// </summary>
internal sealed class PngHandler : ICadMatchable, IDataProvider
{
	public ImageFormat5 Format
	{
		get
		{
			return ImageFormat5.Png;
		}
	}

	public bool Accepts(ImageBase image)
	{
		return image is PngOptions;
	}

	public IEntityFactory2 GetOwner()
	{
		return new ContentFactory();
	}
}
