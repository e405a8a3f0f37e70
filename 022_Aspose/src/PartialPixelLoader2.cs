/*
 * Adds an optional resampling filter to a PixelResampler. With resize settings present,
 * ApplyResampling creates the filter for their type, runs it over the bounds and pixels, and
 * copies each resulting region back into the same array, which is returned. Without settings or a
 * filter, the pixels return untouched.
 */
using System;
using System.Collections.Generic;
using Aspose.PSD;

internal abstract class PartialPixelLoader2 : PixelResampler
{
	private ImageResizeSettings resizeSettings;

	public PartialPixelLoader2(int width, int height, int newWidth, int newHeight, IPartialArgb32PixelLoader loader, BlockKind kind) : base(width, height, newWidth, newHeight, loader, kind)
	{
	}

	public ImageResizeSettings GetResizeSettings()
	{
		return resizeSettings;
	}

	public void SetResizeSettings(ImageResizeSettings value)
	{
		resizeSettings = value;
	}

	protected int[] ApplyResampling(Rectangle bounds, int[] pixels, Point sourceOffset, Point targetOffset)
	{
		if (GetResizeSettings() == null)
		{
			return pixels;
		}
		PixelFilterBase filter = (PixelFilterBase)(object)ImageFilter.Create(GetResizeSettings().FilterType);
		if (filter == null)
		{
			return pixels;
		}
		filter.SetBounds(bounds);
		filter.GetPixels();
		IEnumerable<RegionPixels> regions = filter.GetPixelRange(bounds, pixels);
		if (regions == null)
		{
			regions = filter.GetPixels();
		}
		foreach (RegionPixels region in regions)
		{
			Rectangle regionBounds = region.Bounds();
			// A region spanning the full width of bounds is one contiguous block, so it is copied
			// at once. For example, with width 10 and a region two rows below the top, the copy
			// starts at index 20.
			if (regionBounds.Left == bounds.Left && regionBounds.Width == bounds.Width)
			{
				int targetIndex = (regionBounds.Top - bounds.Top) * bounds.Width;
				Array.Copy(region.Pixels(), 0, pixels, targetIndex, regionBounds.Width * regionBounds.Height);
				continue;
			}
			// Narrower regions go row by row. For example, a region at left offset 3 and top
			// offset 1 in a width-10 bounds puts row 0 at index 13.
			for (int row = 0; row < regionBounds.Height; row++)
			{
				int sourceIndex = row * regionBounds.Width;
				int targetIndex = (row + regionBounds.Top - bounds.Top) * bounds.Width + regionBounds.Left - bounds.Left;
				Array.Copy(region.Pixels(), sourceIndex, pixels, targetIndex, regionBounds.Width);
			}
		}
		filter.Dispose();
		return pixels;
	}
}
