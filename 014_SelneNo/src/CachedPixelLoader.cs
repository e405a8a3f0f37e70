using SelneNo;

internal sealed class CachedPixelLoader : IPartialArgb32PixelLoader, System.IDisposable
{
	private readonly RasterImage image;

	private readonly Rectangle sourceBounds;

	private readonly Size targetSize;

	private readonly Rectangle targetBounds;

	private readonly PixelProcessor3 processor;

	public CachedPixelLoader(RasterCachedImage image, Rectangle sourceBounds, Size targetSize, Point location)
	{
		this.image = image;
		this.sourceBounds = sourceBounds;
		this.targetSize = targetSize;
		// The target area keeps the source size but is placed at the given location.
		targetBounds = new Rectangle(location, sourceBounds.Size);
		processor = RasterTileFactory.CreateTile(image, targetSize.Width, targetSize.Height);
	}

	public void ExecuteLoader()
	{
		BridgeInvoker invoker = Resources.dje_zXXHNNR89AMAT662UWJHPA4PLYG2P5H9F9HG37299C9S25HGJ4FXS86942FCA_ejd();
		invoker.cxyk(Resources.OpenResource(), "Jhf/?1,CW=", new object[1] { this });
	}

	/// <summary>
	/// Releases only the tile processor; the image is left to its owner.
	/// </summary>
	public void Dispose()
	{
		processor.Dispose();
	}

	public void Process(Rectangle pixelsRectangle, int[] pixels, Point start, Point end)
	{
		// The incoming rectangle is moved to the target location and clipped to the target bounds
		// before the processor sees it. Its offset within the source bounds is kept.
		Rectangle rectangle = targetBounds;
		pixelsRectangle.Location = new Point(pixelsRectangle.X - sourceBounds.X + rectangle.X, pixelsRectangle.Y - sourceBounds.Y + rectangle.Y);
		pixelsRectangle.Intersect(rectangle);
		processor.Process(pixelsRectangle, pixels, pixelsRectangle.Location, pixelsRectangle.GetEndPoint());
	}
}
