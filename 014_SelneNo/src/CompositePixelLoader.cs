/*
 * Lets one pass over a rectangle of a raster image feed several pixel consumers. LoadPixels hands
 * this struct to the image as its loader, and each block the image delivers is forwarded to every
 * stored loader in list order.
 */
using System.Collections.Generic;
using SelneNo;

#region Classes

/// <summary>
/// Loads pixels of an image and passes each loaded block to several loaders.
/// </summary>
internal struct CompositePixelLoader : IPartialArgb32PixelLoader
{
	private readonly RasterImage sourceImage;
	private readonly Rectangle bounds;
	private readonly List<IPartialArgb32PixelLoader> loaders;

	public CompositePixelLoader(RasterImage image, Rectangle area, IEnumerable<IPartialArgb32PixelLoader> targets)
	{
		this.sourceImage = image;
		this.bounds = area;
		// The targets are copied into a new list here.
		loaders = new List<IPartialArgb32PixelLoader>(targets);
	}

	public void LoadPixels()
	{
		this.sourceImage.LoadPartialArgb32Pixels(this.bounds, this);
	}

	public void Process(Rectangle pixelsRectangle, int[] pixels, Point start, Point end)
	{
		foreach (var loader in this.loaders)
		{
			loader.Process(pixelsRectangle, pixels, start, end);
		}
	}
}
#endregion
