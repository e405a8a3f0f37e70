using SelneNo;

/// <summary>
/// Represents GIF image loader descriptor.
/// </summary>
internal sealed class GifLoaderDescriptor : IImageLoaderDescriptor, IImageDescriptor
{

	/// <summary>
	/// Gets the format of the supported images.
	/// </summary>
	/// <value>
	/// The format of the supported images.
	/// </value>
	public FileFormat SupportedFormat
	{
		get
		{
			return FileFormat.Gif;
		}
	}

	/// <summary>
	/// Determines whether this instance can load the image stream with the specified options.
	/// </summary>
	/// <param name="stream">The image stream.</param>
	/// <param name="options">The options.</param>
	/// <returns><c>true</c> if stream can be loaded; otherwise, <c>false</c>.</returns>
	public bool CanLoad(StreamContainer stream, LoadOptions options)
	{
		// Probes the header only; a null descriptor means the stream is not GIF.
		return GifScreenDescriptor.Load(stream, true) != null;
	}

	/// <summary>
	/// Creates an instance of image loader.
	/// </summary>
	/// <returns>An instance of the image loader.</returns>
	public IImageLoader CreateInstance()
	{
		return new ReflectiveImageLoader();
	}
}
