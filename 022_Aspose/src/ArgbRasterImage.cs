/*
 * Holds a palette-aware raster buffer that is sized and allocated in the constructor. ARGB pixel
 * loading and saving go through a dynamic invoker, which receives this instance, the rectangle and
 * either the partial loader or the pixel array. Raw data is reported as unavailable, and the
 * buffer is released along with the managed resources.
 */
using Aspose.PSD;

/// <summary>
/// In-memory ARGB raster that loads and saves pixels through a raster buffer.
/// </summary>
internal sealed partial class ArgbRasterImage : DisposableObject, IObjectWithBounds, IArgb32Source, IRasterDataSource, IRasterImageArgb32PixelLoader, IRasterImageRawDataLoader, IPaletteHolder
{
	private readonly RasterBuffer buffer;
	private RasterImage image;

	internal ArgbRasterImage(int width, int height, IColorPalette palette, Cache cache)
	{
		RasterBuffer rasterBuffer = new RasterBuffer(width, height, cache);
		rasterBuffer.Palette(palette);
		buffer = rasterBuffer;
		buffer.Allocate();
	}

	public bool IsRawDataAvailable
	{
		get
		{
			return false;
		}
	}

	public RawDataSettings RawDataSettings
	{
		get
		{
			// A new settings object is built on each read, so changes made to a returned instance
			// are not kept.
			return new RawDataSettings() { PixelDataFormat = PixelDataFormat.Rgba32Bpp };
		}
	}

	public void LoadPartialArgb32Pixels(Rectangle rectangle, IPartialArgb32PixelLoader partialPixelLoader)
	{
		object[] arguments = new object[3];
		arguments[0] = this;
		arguments[1] = rectangle;
		arguments[2] = partialPixelLoader;
		DynamicInvoker.Instance().Invoke(DynamicInvoker.Context(), "YY@ng8OuJZ", arguments);
	}

	public void SaveArgb32Pixels(Rectangle rectangle, int[] pixels)
	{
		object[] arguments = new object[3];
		arguments[0] = this;
		arguments[1] = rectangle;
		arguments[2] = pixels;
		DynamicInvoker.Instance().Invoke(DynamicInvoker.Context(), "&ku.s8OuJX", arguments);
	}

	protected override void ReleaseManagedResources()
	{
		// The buffer is disposed before the base release runs.
		buffer.Dispose();
		base.ReleaseManagedResources();
	}
}
