/// <summary>
/// An in-memory raster image with a fixed 32 bits per pixel, whose size is kept in its own fields.
/// The constructor sets a memory tracker, a new root tracker by default, and initializes the pixel
/// data from a descriptor that includes a palette only when one is given. CacheData does nothing,
/// UpdateDimensions rewrites the stored size, and SaveData always throws NotImplementedException.
/// </summary>
internal sealed class PaletteRasterImage2 : SelneNo.RasterCachedImage
{
	private int width;

	private int height;

	internal PaletteRasterImage2(int width, int height)
		: this(width, height, MemoryTracker.CreateRoot(0))
	{
	}

	internal PaletteRasterImage2(int width, int height, MemoryTracker memoryTracker = null, int[] palette = null)
	{
		this.width = width;
		this.height = height;
		SetMemoryTracker(memoryTracker ?? MemoryTracker.CreateRoot(0));
		ImageDataDescriptor descriptor = ((palette == null) ? new ImageDataDescriptor(width, height, (SelneNo.IColorPalette)null, GetMemoryTracker()) : new ImageDataDescriptor(width, height, GetMemoryTracker(), palette));
		InitializeData(descriptor, null);
	}

	public override int Width => width;

	public override int Height => height;

	public override int BitsPerPixel => 32;

	public override void CacheData()
	{
	}

	protected override void UpdateDimensions(int width, int height)
	{
		this.width = width;
		this.height = height;
	}

	protected override void SaveData(System.IO.Stream stream)
	{
		throw new System.NotImplementedException(StringTable.GetString(1523011799));
	}
}
