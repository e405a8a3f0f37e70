/*
 * Renders part of a source canvas into a caller's pixel buffer. FillRegion intersects the target
 * with fixed bounds and registers the source with the shared RenderCache, keyed by both hash codes
 * combined with XOR. It then renders a rectangle of the intersection's size into a context holding
 * the target, pixels and indexed-color canvas. Convert multiplies a byte count by four.
 */
using ZenviNor;

internal sealed class RectangleRenderer4 : IRegionFiller, ILongConverter
{
	private readonly RasterCanvas sourceImage;

	private readonly Rectangle bounds;

	private readonly RasterCanvas indexedColor;

	public RectangleRenderer4(RasterCanvas inputImage, Rectangle rect, RasterCanvas indexedColor)
	{
		sourceImage = inputImage;
		bounds = rect;
		this.indexedColor = indexedColor;
	}

	public void FillRegion(Rectangle targetRect, int[] pixelsData, Point tileOrigin, Point tileSize)
	{
		Rectangle rect = Rectangle.Intersect(bounds, targetRect);
		RenderContext context = new RenderContext(targetRect, pixelsData, indexedColor);
		RenderCache cache = RenderCache.GetInstance();
		cache.Register(sourceImage, cache.GetHashCode() ^ sourceImage.GetHashCode());
		// The rendered rectangle always starts at (0,0) and takes only the intersection's width
		// and height, not its position.
		cache.Render(sourceImage, new Rectangle(0, 0, rect.Width, rect.Height), context);
	}

	public long Convert(long bytes)
	{
		return bytes * 4;
	}

	/// <summary>
	/// Only carries the target rectangle, pixel buffer and indexed-color canvas into the cache's
	/// render call.
	/// </summary>
	private sealed class RenderContext : IRegionFiller
	{
		private readonly Rectangle targetRect;

		private readonly int[] pixelsData;

		private readonly RasterCanvas indexedColor;

		public RenderContext(Rectangle targetRect, int[] pixelsData, RasterCanvas indexedColor)
		{
			this.targetRect = targetRect;
			this.pixelsData = pixelsData;
			this.indexedColor = indexedColor;
		}
	}
}
