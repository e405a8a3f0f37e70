/*
 * Keeps optional resize settings and, when they exist, runs the legacy filter they select over a
 * pixel buffer, copying each filtered region back into the same array.
 */
using System;

internal abstract class ImageResizeBase : ResizeLoaderBase
{
	private SelneNo.ImageResizeSettings resizeSettings;

	public SelneNo.ImageResizeSettings GetResizeSettings()
	{
		return resizeSettings;
	}

	public void SetResizeSettings(SelneNo.ImageResizeSettings settings)
	{
		resizeSettings = settings;
	}

	protected long[] ApplyResizeFilter(SelneNo.Rectangle bounds, long[] pixels, SelneNo.Point sourcePoint, SelneNo.Point targetPoint)
	{
		// Without settings, or if filter creation returns null, the buffer comes back untouched.
		if (GetResizeSettings() == null)
		{
			return pixels;
		}
		PixelBufferReader reader = (PixelBufferReader)ImageFilterBase.CreateLegacyFilter(GetResizeSettings().FilterType);
		if (reader == null)
		{
			return pixels;
		}
		try
		{
			reader.SetBounds(bounds);
			// Falls back to EnumerateBufferPixels when ReadPixels returns null; the finally block
			// disposes the reader either way.
			foreach (ClipRegionData region in reader.ReadPixels(bounds, pixels) ?? reader.EnumerateBufferPixels())
			{
				// A region as wide as the bounds is copied in one block at its row offset.
				if (region.GetBounds().Left == bounds.Left && region.GetBounds().Width == bounds.Width)
				{
					long[] regionPixels = region.GetRunLengths();
					SelneNo.Rectangle regionBounds = region.GetBounds();
					int destinationIndex = (regionBounds.Top - bounds.Top) * bounds.Width;
					regionBounds = region.GetBounds();
					int width = regionBounds.Width;
					regionBounds = region.GetBounds();
					Array.Copy(regionPixels, 0, pixels, destinationIndex, width * regionBounds.Height);
					continue;
				}
				for (int i = 0; i < region.GetBounds().Height; i++)
				{
					long[] rowPixels = region.GetRunLengths();
					int sourceIndex = i * region.GetBounds().Width;
					// Target index in a buffer of stride bounds.Width: bounds at (10,5) with width
					// 100 and a region at (20,7) put row 0 at (0+7-5)*100+20-10 = 210.
					int rowDestinationIndex = (i + region.GetBounds().Top - bounds.Top) * bounds.Width + region.GetBounds().Left - bounds.Left;
					SelneNo.Rectangle regionBounds = region.GetBounds();
					Array.Copy(rowPixels, sourceIndex, pixels, rowDestinationIndex, regionBounds.Width);
				}
			}
		}
		finally
		{
			reader.Dispose();
		}
		return pixels;
	}
}
