/*
 * Exposes one ARGB pixel loader through four loader interfaces. The two properties read straight
 * from the wrapped loader. Every load and Process method packs the wrapper and its arguments into
 * an array and passes it, with the resource stream and a method key, to the host's InvokeMethod.
 */
using Aspose.PSD;

/// <seealso cref="IRasterImageArgb32PixelLoader" />
/// <seealso cref="IRasterImageRawDataLoader" />
internal sealed class RasterLoaderWrapper : IRasterImageArgb32PixelLoader, IRasterImageRawDataLoader, IPartialArgb32PixelLoader, IPartialRawDataLoader
{
	/// <summary>
	/// The loader given to the constructor; both properties read from it on every access, so they
	/// follow its current state.
	/// </summary>
	private readonly IRasterImageArgb32PixelLoader _pixelLoader;

	private RawDataSettings _rawDataSettings;
	private IPartialArgb32PixelLoader _partialPixelLoader;
	private IPartialRawDataLoader _rawDataLoader;

	public RasterLoaderWrapper(IRasterImageArgb32PixelLoader pixelLoader)
	{
		this._pixelLoader = pixelLoader;
	}

	public void Process(Rectangle area, int[] pixels, Point sourcePoint, Point targetPoint)
	{
		// The array order is fixed: the wrapper first, then the parameters in declaration order.
		object[] args = new object[] { this, area, pixels, sourcePoint, targetPoint };
		EmbeddedResourceHost.GetHostInstance().InvokeMethod(EmbeddedResourceHost.GetResourceStream(), "5uL]^;c6KD", args);
	}

	public void LoadPartialArgb32Pixels(Rectangle area, IPartialArgb32PixelLoader partialPixelLoader)
	{
		object[] args = new object[] { this, area, partialPixelLoader };
		EmbeddedResourceHost.GetHostInstance().InvokeMethod(EmbeddedResourceHost.GetResourceStream(), "e5B:G;c6KF", args);
	}

	public bool IsRawDataAvailable
	{
		get
		{
			return this._pixelLoader.IsRawDataAvailable;
		}
	}

	public RawDataSettings RawDataSettings
	{
		get
		{
			return this._pixelLoader.RawDataSettings;
		}
	}

	public void LoadRawData(Rectangle area, RawDataSettings rawDataSettings, IPartialRawDataLoader partialRawDataLoader)
	{
		object[] args = new object[] { this, area, rawDataSettings, partialRawDataLoader };
		EmbeddedResourceHost.GetHostInstance().InvokeMethod(EmbeddedResourceHost.GetResourceStream(), "nPW@d;c6KG", args);
	}

	public void Process(Rectangle area, byte[] rawData, Point sourcePoint, Point targetPoint)
	{
		object[] args = new object[] { this, area, rawData, sourcePoint, targetPoint };
		EmbeddedResourceHost.GetHostInstance().InvokeMethod(EmbeddedResourceHost.GetResourceStream(), "8lAYg;c6KH", args);
	}

	/// <summary>
	/// Differs from the four-argument overload only by appending loadOptions to the array and using
	/// its own key.
	/// </summary>
	public void Process(Rectangle area, byte[] rawData, Point sourcePoint, Point targetPoint, LoadOptions loadOptions)
	{
		object[] args = new object[] { this, area, rawData, sourcePoint, targetPoint, loadOptions };
		EmbeddedResourceHost.GetHostInstance().InvokeMethod(EmbeddedResourceHost.GetResourceStream(), "aAQ#;;c6KH", args);
	}
}
