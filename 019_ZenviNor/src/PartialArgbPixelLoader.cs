/*
 * Receives ARGB pixels in pieces, passes each piece through a row buffer set to the target area,
 * and saves any region the buffer returns into the raster image.
 */
using ZenviNor;

/// <summary>
/// Saves the loaded ARGB pixels to a raster image region by region.
/// </summary>
internal sealed class PartialArgbPixelLoader : IPartialArgb32PixelLoader
{
	private readonly RasterImage image;
	private readonly PixelRowBuffer buffer;
	private Rectangle area;

	public PartialArgbPixelLoader(RasterImage image, Rectangle area, HolderBase holder)
	{
		this.image = image;
		this.area = area;
		this.buffer = (PixelRowBuffer)RowEncoderBase.Create(holder);
		this.buffer.SetArea(this.area);
		if (this.buffer.GetFinalBlock())
		{
			image.CacheData();
		}
	}

	public void Process(Rectangle pixelsRectangle, int[] pixels, Point start, Point end)
	{
		// A piece is last only when both its right and bottom edges match the area's, for example
		// Right 100 and Bottom 50 for an area of that size. A null region means nothing is saved
		// for this piece.
		bool isLastRegion = this.area.Right == pixelsRectangle.Right && this.area.Bottom == pixelsRectangle.Bottom;
		ClipRegion5 region = this.buffer.EncodeRegion(pixelsRectangle, pixels, isLastRegion);
		if (region != null)
		{
			this.image.SaveArgb32Pixels(region.GetBounds(), region.GetIndices());
		}
	}
}
