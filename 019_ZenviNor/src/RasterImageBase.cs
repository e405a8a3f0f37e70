/*
 * Base for paletted raster targets that fill rectangular regions of pixel values. The constructor
 * fixes the size, the bounds, the parent filler and a palette, taking a default palette from the
 * bit depth when none is given. The optional substitution pair lets subclasses swap one pixel
 * value for another through RemapValue. CreateRaster chooses the concrete class from the
 * DocumentModel.
 */
using System;
using System.Runtime.CompilerServices;
using ZenviNor;

internal abstract class RasterImageBase : DisposableObject, IDataHolder, IRegionFiller
{
	protected readonly bool UseSubstitution;

	protected readonly Rectangle Bounds;

	/// <summary>
	/// SourceValue and SourceMatch always hold the same value, as do TargetValue and
	/// TargetReplacement; both pairs default to 0 in the constructor without substitution.
	/// </summary>
	protected readonly int SourceValue;

	protected readonly int SourceMatch;

	protected readonly int TargetValue;

	protected readonly int TargetReplacement;

	protected readonly IRegionFiller Parent;

	protected readonly IColorPalette Palette;

	protected readonly ColorPaletteAdapter PaletteWrapper;

	private readonly int width;

	private readonly int height;

	private CacheNode data;

	[SpecialName]
	public CacheNode GetData()
	{
		// An unset cache falls back to CacheNode.Root, so callers never receive null.
		if (data == null)
		{
			return CacheNode.Root;
		}
		return data;
	}

	[SpecialName]
	public void SetData(CacheNode value)
	{
		data = value;
	}

	protected RasterImageBase(int width, int height, int bitsPerPixel, Rectangle bounds, IRegionFiller parent, IColorPalette palette)
	{
		Parent = parent;
		this.width = width;
		this.height = height;
		Bounds = bounds;
		// Without a palette, only bit depths 1, 4 and 8 are accepted, and each picks its own
		// factory palette; any other depth throws ArgumentOutOfRangeException.
		if (palette == null)
		{
			switch (bitsPerPixel)
			{
			case 1:
				Palette = PaletteFactory3.CreateStandard16Palette();
				break;
			case 4:
				Palette = PaletteFactory3.CreateMonochrome8Palette(false);
				break;
			case 8:
				Palette = PaletteFactory3.CreateMonochrome4Palette(false);
				break;
			default:
				throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923694889));
			}
		}
		else
		{
			Palette = palette;
		}
		// The adapter wraps whichever palette was chosen, so it is created only after the default
		// has been resolved.
		PaletteWrapper = new ColorPaletteAdapter(Palette);
	}

	protected RasterImageBase(int width, int height, int bitsPerPixel, Rectangle bounds, IRegionFiller parent, bool useSubstitution, int sourceValue, int targetValue, IColorPalette palette)
		: this(width, height, bitsPerPixel, bounds, parent, palette)
	{
		UseSubstitution = useSubstitution;
		SourceValue = sourceValue;
		SourceMatch = sourceValue;
		TargetValue = targetValue;
		TargetReplacement = targetValue;
	}

	public int GetWidth()
	{
		return width;
	}

	public int GetHeight()
	{
		return height;
	}

	public abstract void FillRegion(Rectangle area, int[] pixels, Point start, Point end);

	/// <summary>
	/// Only Quantizing and Dithering are supported; any other model throws
	/// ArgumentOutOfRangeException.
	/// </summary>
	public static RasterImageBase CreateRaster(DocumentModel model, int bitsPerPixel, IColorPalette palette, int width, int height, Rectangle bounds, IRegionFiller parent, bool useSubstitution, int sourceValue, int targetValue)
	{
		return model switch
		{
			DocumentModel.Quantizing => new PaletteQuantizingDecorator(width, height, bounds, bitsPerPixel, parent, useSubstitution, sourceValue, targetValue), 
			DocumentModel.Dithering => new DitheredScanlineRenderer(width, height, bounds, bitsPerPixel, palette, parent, useSubstitution, sourceValue, targetValue), 
			_ => throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923694884)), 
		};
	}

	/// <summary>
	/// Builds a raster with substitution turned off and zero source and target values.
	/// </summary>
	public static RasterImageBase CreateRaster(DocumentModel model, int bitsPerPixel, IColorPalette palette, int width, int height, Rectangle bounds, IRegionFiller parent)
	{
		return CreateRaster(model, bitsPerPixel, palette, width, height, bounds, parent, false, 0, 0);
	}

	/// <summary>
	/// For example, with substitution on, source 3 and target 7, the value 3 becomes 7 and 5 stays
	/// 5; with substitution off, every value is returned unchanged.
	/// </summary>
	protected int RemapValue(int value)
	{
		int result = value;
		if (UseSubstitution && value == SourceMatch)
		{
			result = TargetReplacement;
		}
		return result;
	}
}
