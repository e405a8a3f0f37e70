/*
 * Reduces an image or a pixel array to a palette of a requested size and remaps its pixels to it,
 * using a ColorReducer chosen by PaletteMode. An image held wholly in memory can be read, reduced
 * and written back in one pass. Otherwise its bounds are split into tiles that are drawn twice.
 * The first pass goes through PaletteCounter and feeds every tile's colors into the shared
 * reducer. The second goes through PaletteCollector, which maps each tile to the resulting palette
 * and writes it back. Cache garbage is collected after each tile, and the image is evicted at the
 * end.
 */
using System;
using System.Collections.Generic;
using ZenviNor;
using ZenviNor.CadExceptions;

internal sealed partial class PaletteBuilder
{
	/// <summary>
	/// The palette size comes from PaletteBitMap.GetBitMask(bitsCount); the Optimal mode and
	/// Default dither are always used.
	/// </summary>
	internal static IColorPalette CreatePalette(int[] pixels, Rectangle bounds, int bitsCount)
	{
		int paletteSize = PaletteBitMap.GetBitMask(bitsCount);
		return CreatePalette(pixels, bounds, paletteSize, PaletteMode.Optimal, DitherMode.Default);
	}

	internal static IColorPalette CreatePalette(int[] pixels, Rectangle bounds, int paletteSize, PaletteMode mode, DitherMode dither)
	{
		IColorPalette colorPalette = null;
		ColorReducer colorReducer = ColorReducer.Create(mode);
		try
		{
			IColorPalette colorPalette2 = colorReducer.BuildPalette(pixels, paletteSize);
			colorPalette = colorPalette2;
			if (colorPalette != null)
			{
				// Entries are taken before remapping and wrapped in a new ColorPalette, which is
				// returned when the size check passes. A null palette is returned unchanged, and
				// only OutOfMemoryException gets wrapped.
				int[] argb32Entries = colorPalette.Argb32Entries;
				if (ColorReducer.IsValidPaletteSize(colorPalette))
				{
					colorReducer.RemapColors(pixels, colorPalette, dither);
					colorPalette = new ColorPalette(argb32Entries);
				}
			}
		}
		catch (OutOfMemoryException ex)
		{
			throw new FrameworkException(ResourceStrings2.GetString(-923742630), ex);
		}
		return colorPalette;
	}

	internal static IColorPalette CreatePaletteForImage(RasterCanvas image, int paletteSize)
	{
		return CreatePaletteForImage(image, paletteSize, PaletteMode.Optimal, DitherMode.Default);
	}

	internal static IColorPalette CreatePaletteForImage(RasterCanvas image, int paletteSize, PaletteMode mode, DitherMode dither)
	{
		try
		{
			Rectangle rectangle = new Rectangle(0, 0, image.GetDpiX(), image.GetDpiY());
			IColorPalette colorPalette = GetImagePalette(image);
			// The palette is null when the image is not a CachedImage3 or has no palette. It only
			// gates the work and is replaced by the palette built below.
			if (colorPalette == null)
			{
				return null;
			}
			CacheNode cacheNode = image.GetMemoryStrategy();
			ColorReducer colorReducer = ColorReducer.Create(mode);
			// The single pass runs only when MaxPixelCount is 0 and the cache holds nothing.
			// Running out of memory there falls through to the tiled passes.
			if (PixelBufferAllocator.MaxPixelCount == 0 && !cacheNode.HasItems())
			{
				try
				{
					int[] pixels = image.ReadPixels(rectangle);
					colorPalette = colorReducer.BuildPalette(pixels, paletteSize);
					if (colorPalette != null)
					{
						int[] argb32Entries = colorPalette.Argb32Entries;
						if (ColorReducer.IsValidPaletteSize(colorPalette))
						{
							pixels = colorReducer.RemapColors(pixels, colorPalette, dither);
							SetImagePalette(image, new ColorPalette(argb32Entries));
						}
					}
					// The pixels are written back at the origin even when the built palette failed
					// the size check.
					image.Layout(new Rectangle(Point.Empty, rectangle.Size), pixels);
					return colorPalette;
				}
				catch (OutOfMemoryException)
				{
				}
			}
			// The tile size follows the cache's fit when the cache has items, and GetTileRectangle
			// otherwise.
			Rectangle tileRectangle = cacheNode.HasItems() ? cacheNode.FitRectangle<int>(image.GetBounds(), image) : GetTileRectangle(image.GetBounds());
			List<Rectangle> tiles = RectangleSplitter.SplitIntoTiles(image.GetBounds(), tileRectangle);
			PaletteCounter paletteCounter = new PaletteCounter(colorReducer, paletteSize);
			foreach (Rectangle tile in tiles)
			{
				// This pass only counts colors. The palette is taken from the counter once every
				// tile is counted, so the mapping pass has to come after it.
				image.Draw(tile, paletteCounter);
				cacheNode.CollectGarbage();
			}
			PaletteCollector paletteCollector = new PaletteCollector(colorReducer, image, paletteCounter.GetPalette(), dither);
			foreach (Rectangle tile in tiles)
			{
				image.Draw(tile, paletteCollector);
				cacheNode.CollectGarbage();
			}
			if (paletteCollector.GetPalette() != null)
			{
				int[] entries = paletteCollector.GetPalette().Argb32Entries;
				// This checks the collector's palette, not the palette read at the start.
				if (ColorReducer.IsValidPaletteSize(paletteCollector.GetPalette()))
				{
					SetImagePalette(image, new ColorPalette(entries));
				}
			}
			cacheNode.Evict(image);
			return paletteCollector.GetPalette();
		}
		catch (Exception ex)
		{
			// Any failure in the method, including one from the tiled passes, is rethrown wrapped
			// in FrameworkException.
			throw new FrameworkException(ResourceStrings2.GetString(-923417769), ex);
		}
	}

	/// <summary>
	/// Runs the same two-pass tiled reduction, but with no palette gate, no assignment of the
	/// palette to the image and no exception wrapping.
	/// </summary>
	public static IColorPalette CreatePaletteSequential(RasterCanvas image, int paletteSize, PaletteMode mode, DitherMode dither)
	{
		CacheNode cacheNode = image.GetMemoryStrategy();
		Rectangle tileRectangle = cacheNode.HasItems() ? cacheNode.FitRectangle<int>(image.GetBounds(), image) : GetTileRectangle(image.GetBounds());
		List<Rectangle> tiles = RectangleSplitter.SplitIntoTiles(image.GetBounds(), tileRectangle);
		ColorReducer colorReducer = ColorReducer.Create(mode);
		PaletteCounter paletteCounter = new PaletteCounter(colorReducer, paletteSize);
		foreach (Rectangle tile in tiles)
		{
			image.Draw(tile, paletteCounter);
			cacheNode.CollectGarbage();
		}
		PaletteCollector paletteCollector = new PaletteCollector(colorReducer, image, paletteCounter.GetPalette(), dither);
		foreach (Rectangle tile in tiles)
		{
			image.Draw(tile, paletteCollector);
			cacheNode.CollectGarbage();
		}
		cacheNode.Evict(image);
		return paletteCollector.GetPalette();
	}

	/// <summary>
	/// Only CachedImage3 images carry a palette here; other images yield null, and SetImagePalette
	/// ignores them.
	/// </summary>
	internal static IColorPalette GetImagePalette(RasterCanvas image)
	{
		CachedImage3 cachedImage = image as CachedImage3;
		if (cachedImage != null)
		{
			return cachedImage.GetPalette2();
		}
		return null;
	}

	internal static void SetImagePalette(RasterCanvas image, IColorPalette palette)
	{
		CachedImage3 cachedImage = image as CachedImage3;
		if (cachedImage != null)
		{
			cachedImage.ApplyPalette(palette);
		}
	}

	/// <summary>
	/// Second-pass filler that maps each tile to the fixed palette and writes it back through
	/// CachedImage3, so the image must be one.
	/// </summary>
	private sealed class PaletteCollector : IRegionFiller
	{
		private ColorReducer colorReducer;

		private IColorPalette palette;

		private CadRasterImage2 image;

		private DitherMode dither;

		public PaletteCollector(ColorReducer colorReducer, CadRasterImage2 image, IColorPalette palette, DitherMode dither)
		{
			this.colorReducer = colorReducer;
			this.palette = palette;
			this.image = image;
			this.dither = dither;
		}

		public IColorPalette GetPalette()
		{
			return palette;
		}

		public void FillRegion(Rectangle rectangle, int[] pixels, Point start, Point end)
		{
			// This runs before every tile's mapping, on the same reducer instance that the
			// counting pass filled.
			colorReducer.RemapToPalette(palette);
			pixels = colorReducer.MapColors(pixels, palette, dither);
			(image as CachedImage3).Layout(rectangle, pixels);
		}
	}

	/// <summary>
	/// First-pass filler that adds each tile's pixels to the reducer and leaves the image
	/// untouched. GetPalette asks the reducer for paletteSize colors built from everything added so
	/// far.
	/// </summary>
	private sealed class PaletteCounter : IRegionFiller
	{
		private ColorReducer colorReducer;

		private int paletteSize;

		public PaletteCounter(ColorReducer colorReducer, int paletteSize)
		{
			this.colorReducer = colorReducer;
			this.paletteSize = paletteSize;
		}

		public IColorPalette GetPalette()
		{
			return colorReducer.GetPalette(paletteSize);
		}

		public void FillRegion(Rectangle rectangle, int[] pixels, Point start, Point end)
		{
			colorReducer.AddColors(pixels);
		}
	}
}
