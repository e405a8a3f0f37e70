/// <summary>
/// Reports PNG as its format, accepts only PngEncoderSettings instances, and returns a new
/// ShapeFactory on every GetResource call.
/// </summary>
internal sealed class ImageFormatProvider : IResourceProvider, IDirectoryProvider
	{
		public ImageFormatProvider()
		{
		}

		public ImageFormat2 GetDirectory()
		{
			return ImageFormat2.Png;
		}

		public bool Supports(DirectoryBase settings)
		{
			return settings is PngEncoderSettings;
		}

		public FactoryBase GetResource()
		{
			return new ShapeFactory();
		}
	}
