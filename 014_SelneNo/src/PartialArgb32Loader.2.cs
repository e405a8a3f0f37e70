/*
 * Base for loaders that turn ARGB32 pixel blocks into palette indices. A constructor fixes the
 * target size, source rectangle, downstream loader and palette, and CreateDitherer picks the
 * threshold or Floyd–Steinberg subclass that implements Process. When transparency is on, MapIndex
 * substitutes the replacement index for the transparent one.
 */
using System;
using System.Text;

internal abstract class PartialArgb32Loader : SelneNo.DisposableObject, IDisposableRaster, SelneNo.IPartialArgb32PixelLoader
{
	public abstract void Process(SelneNo.Rectangle pixelsRectangle, int[] pixels, SelneNo.Point start, SelneNo.Point end);
	protected PartialArgb32Loader(int width, int height, int bitsPerPixel, SelneNo.Rectangle sourceRect, SelneNo.IPartialArgb32PixelLoader loader, SelneNo.IColorPalette palette)
	{
		this.loader = loader;
		this.width = width;
		this.height = height;
		this.sourceRect = sourceRect;
		// With no palette given, a default is built from the bit depth: monochrome for 1,
		// grayscale for 4 and 8; any other depth throws ArgumentOutOfRangeException.
		if (palette == null)
		{
			switch (bitsPerPixel)
			{
			case 1:
				this.palette = SelneNo.ColorPaletteHelper.CreateMonochrome();
				break;
			case 4:
				this.palette = SelneNo.ColorPaletteHelper.Create4BitGrayscale(false);
				break;
			case 8:
				this.palette = SelneNo.ColorPaletteHelper.Create8BitGrayscale(false);
				break;
			default:
				throw new System.ArgumentOutOfRangeException(StringTable.GetString(1522908191));
			}
		}
		else
		{
			this.palette = palette;
		}
		// Built after the palette is settled, so it always wraps the palette this loader actually
		// uses.
		this.paletteCache = new CachedColorPalette(this.palette);
	}
	/// <summary>
	/// alphaIndex mirrors transparentIndex and mappedIndex mirrors replacementIndex, so each pair
	/// starts equal.
	/// </summary>
	protected PartialArgb32Loader(int width, int height, int bitsPerPixel, SelneNo.Rectangle sourceRect, SelneNo.IPartialArgb32PixelLoader loader, bool hasTransparency, int transparentIndex, int replacementIndex, SelneNo.IColorPalette palette) : this(width, height, bitsPerPixel, sourceRect, loader, palette)
	{
		this.hasTransparency = hasTransparency;
		this.alphaIndex = transparentIndex;
		this.transparentIndex = transparentIndex;
		this.replacementIndex = replacementIndex;
		this.mappedIndex = replacementIndex;
	}
	public int Width()
	{
		return this.width;
	}
	public int Height()
	{
		return this.height;
	}
	public MemoryTracker OutputSink
	{
		get
		{
			return this.outputSink;
		}
		// Null is rejected with ArgumentNullException, so once the sink is set it can't be null.
		set
		{
			if (value == null)
			{
				throw new System.ArgumentNullException(StringTable.GetString(1522908160));
			}
			this.outputSink = value;
		}
	}
	/// <summary>
	/// Only the Floyd–Steinberg loader receives the palette argument; the threshold loader is built
	/// without it. Any other method throws ArgumentOutOfRangeException.
	/// </summary>
	public static PartialArgb32Loader CreateDitherer(SelneNo.DitheringMethod method, int bitsPerPixel, SelneNo.IColorPalette palette, int width, int height, SelneNo.Rectangle sourceRect, SelneNo.IPartialArgb32PixelLoader loader, bool hasTransparency, int transparentIndex, int replacementIndex)
	{
		PartialArgb32Loader ditherer;
		switch (method)
		{
		case SelneNo.DitheringMethod.ThresholdDithering:
			ditherer = new PaletteCachingLoader(width, height, sourceRect, bitsPerPixel, loader, hasTransparency, transparentIndex, replacementIndex);
			break;
		case SelneNo.DitheringMethod.FloydSteinbergDithering:
			ditherer = new FloydSteinbergDitherLoader(width, height, sourceRect, bitsPerPixel, palette, loader, hasTransparency, transparentIndex, replacementIndex);
			break;
		default:
			throw new System.ArgumentOutOfRangeException(StringTable.GetString(1522908405));
		}
		return ditherer;
	}
	/// <summary>
	/// Same as the full overload with transparency off and both the transparent and replacement
	/// indices set to 0.
	/// </summary>
	public static PartialArgb32Loader CreateDitherer(SelneNo.DitheringMethod method, int bitsPerPixel, SelneNo.IColorPalette palette, int width, int height, SelneNo.Rectangle sourceRect, SelneNo.IPartialArgb32PixelLoader loader)
	{
		return PartialArgb32Loader.CreateDitherer(method, bitsPerPixel, palette, width, height, sourceRect, loader, false, 0, 0);
	}
	/// <summary>
	/// With transparency on, transparentIndex 3 and replacementIndex 0, MapIndex(3) returns 0 and
	/// MapIndex(2) returns 2. With transparency off, every index passes through unchanged.
	/// </summary>
	protected int MapIndex(int index)
	{
		int result = index;
		if (this.hasTransparency && index == this.transparentIndex)
		{
			result = this.mappedIndex;
		}
		return result;
	}
	protected readonly bool hasTransparency;
	protected readonly SelneNo.Rectangle sourceRect;
	protected readonly int alphaIndex;
	protected readonly int transparentIndex;
	protected readonly int replacementIndex;
	protected readonly int mappedIndex;
	protected readonly SelneNo.IPartialArgb32PixelLoader loader;
	protected readonly SelneNo.IColorPalette palette;
	protected readonly CachedColorPalette paletteCache;
	private readonly int width;
	private readonly int height;
	private MemoryTracker outputSink;
}
