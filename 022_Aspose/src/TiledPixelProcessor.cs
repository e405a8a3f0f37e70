using Aspose.PSD;

/// <summary>
/// Splits a requested area along a tile grid and passes each piece's pixels, in image coordinates,
/// on to the loader.
/// </summary>
internal sealed class TiledPixelProcessor
{
	public TiledPixelProcessor(int width, int tileWidth, int tileHeight, IPartialArgb32PixelLoader loader)
	{
		this.width = width;
		this.tileWidth = tileWidth;
		this.tileHeight = tileHeight;
		this.loader = loader;
	}

	public void ProcessTiles(Rectangle area, IRegionIndexer indexer)
	{
		// Tiles per grid row, rounded up, for example width 100 and tileWidth 32 give 4; the
		// storage index is row times this plus column.
		int num = (this.width + this.tileWidth - 1) / this.tileWidth;
		int num2 = area.Y / this.tileHeight;
		int num3 = (area.Y + area.Height - 1) / this.tileHeight;
		int num4 = area.X / this.tileWidth;
		int num5 = (area.X + area.Width - 1) / this.tileWidth;
		for (int i = num2; i <= num3; i++)
		{
			int num6 = i * this.tileHeight;
			// Only the first tile row starts partway into its tile, and only the last row stops
			// early; inner rows span whole tiles.
			int num7 = (i == num2) ? (area.Y % this.tileHeight) : 0;
			int num8 = (i == num3) ? (area.Bottom - num6 - num7) : (this.tileHeight - num7);
			// When the area crosses several tile columns, the pieces are collected into one buffer
			// for the row band and handed over once. A single column goes straight to the loader.
			if (num5 > num4)
			{
				Rectangle rectangle = new Rectangle(area.X, num6 + num7, area.Width, num8);
				PartialArgb32Loader rowLoader = new PartialArgb32Loader(rectangle);
				for (int j = num4; j <= num5; j++)
				{
					int num9 = j * this.tileWidth;
					int num10 = (j == num4) ? (area.X % this.tileWidth) : 0;
					int num11 = (j == num5) ? (area.Right - num9 - num10) : (this.tileWidth - num10);
					int storageIndex = i * num + j;
					Rectangle destRect = new Rectangle(num10, num7, num11, num8);
					int[] array = indexer.GetIndices(storageIndex, j, i, destRect);
					if (array != null)
					{
						// GetIndices takes tile-local coordinates; the offset moves the rectangle
						// back to image coordinates before loading.
						destRect.Offset(num9, num6);
						rowLoader.Process(destRect, array, destRect.Location, new Point(destRect.Right, destRect.Bottom));
					}
				}
				// Nothing is passed on when no tile in the band returned pixels.
				if (rowLoader.GetPixels() != null)
				{
					this.loader.Process(rectangle, rowLoader.GetPixels(), rectangle.Location, new Point(rectangle.Right, rectangle.Bottom));
				}
			}
			else if (num5 == num4)
			{
				int num12 = num4;
				int num13 = num12 * this.tileWidth;
				int num14 = area.X % this.tileWidth;
				int num15 = area.Right - num13 - num14;
				int storageIndex = i * num + num12;
				Rectangle rectangle2 = new Rectangle(num14, num7, num15, num8);
				int[] array = indexer.GetIndices(storageIndex, num12, i, rectangle2);
				if (array != null)
				{
					rectangle2.Offset(num13, num6);
					this.loader.Process(rectangle2, array, rectangle2.Location, new Point(rectangle2.Right, rectangle2.Bottom));
				}
			}
		}
	}

	private readonly int width;

	private readonly int tileWidth;

	private readonly int tileHeight;

	private readonly IPartialArgb32PixelLoader loader;
}
