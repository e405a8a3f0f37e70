/*
 * Copies pixels from a palette raster layer into caller buffers of int, long or raw bytes, and
 * computes centred squares inside a rectangle. Each copy first intersects the layer bounds with
 * the target rectangle and returns when the overlap is empty, then writes the region through the
 * RegionCache if one is given, then reads and places the pixels. The layer is created on the first
 * copy and reused by later calls.
 */
using SelneNo;
using System;
using System.Collections.Generic;

/// <summary>
/// Copies pixel buffers of a palette raster layer into target regions.
/// </summary>
internal sealed class PixelBufferLoader : IcoDecoderBase
{
	private PaletteRasterLayer _objWithBounds;

	public override void CopyPixels(IList<int> pxs, Rectangle normalizedBounds, IObjectWithBounds objWithBounds, IColorPalette colors, RegionCache loader)
	{
		var opts = GetDefaultOptions(objWithBounds);
		var croppedBounds = Rectangle.Intersect(opts.GetBounds(), normalizedBounds);
		if (croppedBounds.Width == 0 || croppedBounds.Height == 0)
			return;

		if (loader != null)
			loader.WriteRegion(objWithBounds.Bounds, pxs, normalizedBounds);

		var btm = opts.ReadArgb32Pixels(croppedBounds, colors);
		var cTop = croppedBounds.Top;
		var childRowOffset = -normalizedBounds.Y;
		int dstI = croppedBounds.X - normalizedBounds.X;
		int srcI = 0;
		int width = croppedBounds.Width;
		for (int i = 0; i < croppedBounds.Height; i++)
		{
			// Rows are placed relative to the target: with target X=5, Y=10, width 100 and cropped
			// X=8, top 12, row i=0 maps to target row 2, so dst = 2*100 + 3 = 203, while src is
			// packed with the cropped width as stride.
			var row = cTop++ + childRowOffset;
			var dst = row * normalizedBounds.Width + dstI;
			var src = i * width + srcI;
			PaletteBlockCopier.CopyPixels(pxs, dst, btm, src, width, colors);
		}
	}

	public override void CopyPixels(byte[] pixels, RawDataSettings rawDataSettings, Rectangle rect, IObjectWithBounds objWithBounds, RegionCache loader, object pvtData, ConversionFlags flags)
	{
		var opts = GetDefaultOptions(objWithBounds);

		var croppedBounds = Rectangle.Intersect(opts.GetBounds(), rect);
		if (croppedBounds.Width == 0 || croppedBounds.Height == 0)
			return;

		if (loader != null)
			loader.WriteRegion(objWithBounds.Bounds, pixels, rect, rawDataSettings);

		opts.LoadRawPixels(croppedBounds, pixels, rect, rawDataSettings, pvtData, flags);
	}

	public override void CopyPixels(long[] px, Rectangle normalizedBounds, IObjectWithBounds objWithBounds, IColorPalette colors, RegionCache loader)
	{
		var opts = GetDefaultOptions(objWithBounds);

		var croppedBounds = Rectangle.Intersect(opts.GetBounds(), normalizedBounds);
		if (croppedBounds.Width == 0 || croppedBounds.Height == 0)
			return;

		if (loader != null)
			loader.WriteRegion(objWithBounds.Bounds, px, normalizedBounds);

		// The int ARGB pixels are widened to long so the same row copy can fill the long buffer.
		long[] btm = ArrayConverter.PInt32ToInt64(opts.ReadArgb32Pixels(croppedBounds, colors));
		var cTop = croppedBounds.Top;
		var childRowOffset = -normalizedBounds.Y;
		int dstI = croppedBounds.X - normalizedBounds.X;
		int srcI = 0;
		int width = croppedBounds.Width;
		for (int i = 0; i < croppedBounds.Height; i++)
		{
			var row = cTop++ + childRowOffset;
			int dst = row * normalizedBounds.Width + dstI;
			int src = i * width + srcI;
			PaletteBlockCopier.CopyPixels(px, dst, btm, src, width, colors);
		}
	}

	public override Rectangle GetCroppedSquare(Rectangle rect)
	{
		Rectangle res = rect;
		// For a default-sized rectangle the result is a square of the scaled longer edge, falling
		// back to MinSize when that square would not fit; otherwise it starts as a square of the
		// shorter edge, and each scaled side replaces its edge only when it exceeds the minimum
		// width.
		if (DefaultSizes.HasDefaultSize(rect))
		{
			res.Size = DefaultSizes.MinSize;
			int side = ScaleSide(Math.Max(rect.Width, rect.Height));
			if (side <= rect.Width && side <= rect.Height)
			{
				res.Size = new Size(side, side);
			}
		}
		else
		{
			int side = Math.Min(res.Width, res.Height);
			res.Height = side;
			res.Width = side;

			int width = ScaleSide(rect.Width);
			if (width > DefaultSizes.MinSize.Width)
			{
				res.Width = width;
			}

			int height = ScaleSide(rect.Height);
			if (height > DefaultSizes.MinSize.Width)
			{
				res.Height = height;
			}
		}

		// Centres the result in the input with integer division: input width 100 and result width
		// 20 shift X by 40.
		res.X += (rect.Width - res.Width) / 2;
		res.Y += (rect.Height - res.Height) / 2;
		return res;
	}

	private static int ScaleSide(int side)
	{
		int minWidth = DefaultSizes.MinSize.Width;
		// Returns 4% of the side when that reaches the minimum width, else the minimum width, or
		// the side itself when it is shorter; with a minimum of 16, 1000 gives 40, 200 gives 16
		// and 10 gives 10.
		if (side * 0.04 >= minWidth)
			return (int)(side * 0.04);

		return side >= minWidth ? minWidth : side;
	}

	private PaletteRasterLayer GetDefaultOptions(IObjectWithBounds objWithBounds)
	{
		if (_objWithBounds != null)
			return _objWithBounds;

		// Built from the bounds of the object passed on the first call; later calls return this
		// cached layer and ignore their own objWithBounds.
		PaletteRasterLayer result = new PaletteRasterLayer().ClipTo(objWithBounds.Bounds) as PaletteRasterLayer;
		_objWithBounds = result;
		return result;
	}
}
