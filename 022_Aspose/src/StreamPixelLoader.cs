/// <summary>
/// Base for readers that turn an image stream into opaque ARGB pixels. Subclasses supply the source
/// pixel format, a stream probe and the raw bytes for a request. Only when the probe succeeds does
/// the constructor set up a CachedColorTransform to 24-bit RGB. ReadInt32Region converts through
/// that transform and packs the result, and Dispose returns both containers to StreamCache.
/// </summary>
internal abstract class StreamPixelLoader : IRegionReader, System.IDisposable
{
	#region Fields

	private readonly CachedColorTransform colorTransform;

	private readonly Aspose.PSD.StreamContainer sourceContainer;

	private readonly Aspose.PSD.StreamContainer targetContainer;

	private bool isValid;

	#endregion

	#region Constructors

	protected StreamPixelLoader(System.IO.Stream sourceStream, Aspose.PSD.LoadOptions loadOptions, Aspose.PSD.Rectangle bounds, bool useCache)
	{
		// ProbeStream and GetPixelFormat are virtual calls made from this constructor, so
		// overrides run before the derived constructor body and cannot rely on fields it sets.
		SetValid(sourceStream != null && ProbeStream(sourceStream));
		// When the probe fails, the transform and both containers stay null, and Dispose then
		// releases nothing.
		if (!TryAdvance())
		{
			return;
		}

		System.IO.Stream targetStream = EmbeddedResourceSources.CreateAltStreamSource().Stream;
		colorTransform = new CachedColorTransform();
		System.Object conversionOptions = null;
		if (loadOptions != null)
		{
			conversionOptions = loadOptions.GetConversionOptions();
		}

		// The source stride is width times the channel count of the subclass format, and the
		// destination stride is width times 3 for 24-bit RGB.
		colorTransform.Initialize(bounds.Width, bounds.Height, bounds.Width * GetPixelFormat().ChannelsCount, null, GetPixelFormat(), bounds, null, Aspose.PSD.PixelDataFormat.Rgb24Bpp, bounds.Width * Aspose.PSD.PixelDataFormat.Rgb24Bpp.ChannelsCount, Aspose.PSD.DitheringMethods.PaletteIgnore, null, null, 0, conversionOptions);
		sourceContainer = new Aspose.PSD.StreamContainer(sourceStream);
		targetContainer = new Aspose.PSD.StreamContainer(targetStream);
		System.Boolean isCmyk = GetPixelFormat() == Aspose.PSD.PixelDataFormat.Cmyk;
		colorTransform.Initialize(sourceContainer, targetContainer, isCmyk, true);
		colorTransform.SetCacheEnabled(useCache);
	}

	#endregion

	#region Methods

	protected abstract Aspose.PSD.PixelDataFormat GetPixelFormat();

	protected abstract byte[] ReadPixelBytes(int[] pixels);

	protected abstract bool ProbeStream(System.IO.Stream stream);

	public bool TryAdvance()
	{
		return isValid;
	}

	private void SetValid(bool value)
	{
		isValid = value;
	}

	public void ReadInt32Region(int[] pixels, Aspose.PSD.Rectangle area)
	{
		try
		{
			byte[] sourceBytes = ReadPixelBytes(pixels);
			byte[] rgbBytes = new byte[pixels.Length * Aspose.PSD.PixelDataFormat.Rgb24Bpp.ChannelsCount];
			colorTransform.ReadPixels(area, sourceBytes, 0, rgbBytes, 0);
			ConvertToArgb(pixels, rgbBytes, Aspose.PSD.PixelDataFormat.Rgb24Bpp.ChannelsCount);
		}
		catch
		{
			// A failed read marks the loader invalid, so TryAdvance returns false afterwards, and
			// the exception is then rethrown.
			SetValid(false);
			throw;
		}
	}

	public void Dispose()
	{
		if (sourceContainer != null)
		{
			StreamCache cache = (StreamCache)StreamCache.GetInstance();
			cache.ReleaseContainer(sourceContainer);
			cache.ReleaseContainer(targetContainer);
		}
	}

	protected virtual void ConvertToArgb(int[] pixels, byte[] rgbBytes, int channels)
	{
		for (int index = 0; index < pixels.Length; index++)
		{
			// -16777216 forces alpha to 255: bytes 10, 20, 30 give 0xFF0A141E.
			pixels[index] = -16777216 | rgbBytes[index * channels] << 16 | rgbBytes[index * channels + 1] << 8 | rgbBytes[index * channels + 2];
		}
	}

	#endregion
}
