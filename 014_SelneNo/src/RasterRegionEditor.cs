/*
 * Keeps an ARGB pixel buffer covering a bounds rectangle and writes any sub-rectangle of it back
 * to the image, copying rows out when the region is smaller than the bounds; subclasses do the
 * rendering.
 */
using System;
using System.Drawing;
using SelneNo;
using Rectangle = SelneNo.Rectangle;
internal abstract class RasterRegionEditor : IRegionInvalidator
{
	protected readonly RasterImage Image;

	private Rectangle bounds;

	private int[] pixels;

	public abstract void RenderRegion(Rectangle region, Bitmap bitmap, int[] regionPixels);

	public RasterRegionEditor(RasterImage image)
	{
		Image = image;
	}

	protected Rectangle GetBounds()
	{
		return bounds;
	}

	protected void SetBounds(Rectangle value)
	{
		bounds = value;
	}

	protected int[] GetPixels()
	{
		return pixels;
	}

	protected void SetPixels(int[] value)
	{
		pixels = value;
	}

	public void __ncde202f9ef21f9d6f31775b1(Rectangle region)
	{
		if (region.Left == bounds.Left && region.Top == bounds.Top && region.Right == bounds.Right && region.Bottom == bounds.Bottom)
		{
			Image.SaveArgb32Pixels(region, GetPixels());
			return;
		}
		int[] regionPixels;
		try
		{
			// The size is computed in long, and an array too large for the runtime throws
			// OverflowException, which is reported here as OutOfMemoryException.
			regionPixels = new int[(long)region.Width * (long)region.Height];
		}
		catch (OverflowException)
		{
			throw new OutOfMemoryException();
		}
		int[] sourcePixels = GetPixels();
		for (int y = region.Top; y < region.Bottom; y++)
		{
			// For example, with bounds Left 10, Top 20, Width 100 and region Left 15, Top 22, the
			// first row reads from index 5 + 2*100 = 205 into index 0.
			int sourceIndex = region.Left - bounds.Left + (y - bounds.Top) * bounds.Width;
			int targetIndex = (y - region.Top) * region.Width;
			Array.Copy(sourcePixels, sourceIndex, regionPixels, targetIndex, region.Width);
		}
		Image.SaveArgb32Pixels(region, regionPixels);
	}
}
