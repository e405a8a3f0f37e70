/*
 * Splits an image rectangle into the tiles it overlaps, asks a tile sink for each tile's bytes and
 * passes the pixel data to a partial loader. When a tile row spans several columns, its tiles are
 * first merged into one row buffer, which is handed over whole. A row that lies within one column
 * goes straight through.
 */
using SelneNo;

internal sealed class PartialRawDataTiler
{
	private readonly int imageWidth;

	private readonly int tileWidth;

	private readonly int tileHeight;

	private readonly IPartialRawDataLoader loader;

	private readonly RawDataSettings rawDataSettings;

	private readonly LoadOptions loadOptions;

	public PartialRawDataTiler(int imageWidth, int tileWidth, int tileHeight, IPartialRawDataLoader loading, RawDataSettings rawDataSettings, LoadOptions loadOptions)
	{
		this.imageWidth = imageWidth;
		this.tileWidth = tileWidth;
		this.tileHeight = tileHeight;
		loader = loading;
		this.rawDataSettings = rawDataSettings;
		this.loadOptions = loadOptions;
	}

	public void ProcessTiles(Rectangle rect, ITileSink tileLoader)
	{
		// The grid math uses integer division. Example: image width 100 and tile width 32 give 4
		// tiles per row, and a rect with X=40, Y=10, width 50, height 30 and tile height 32 covers
		// rows 0–1 and columns 1–2.
		int tilesPerRow = (imageWidth + tileWidth - 1) / tileWidth;
		int firstTileRow = rect.Y / tileHeight;
		int lastTileRow = (rect.Bottom - 1) / tileHeight;
		int firstTileColumn = rect.X / tileWidth;
		int lastTileColumn = (rect.Right - 1) / tileWidth;
		for (int i = firstTileRow; i <= lastTileRow; i++)
		{
			int rowStart = i * tileHeight;
			int offsetY = ((i == firstTileRow) ? (rect.Y % tileHeight) : 0);
			// Only the first row is cut at the top and only the last row at the bottom. In the
			// example, row 0 has offsetY 10 and height 22, and row 1 has height 40-32 = 8.
			int height = ((i != lastTileRow) ? (tileHeight - offsetY) : (rect.Bottom - rowStart - offsetY));
			if (lastTileColumn > firstTileColumn)
			{
				Rectangle rowRectangle = new Rectangle(rect.X, rowStart + offsetY, rect.Width, height);
				RawDataLoader rowLoader = new RawDataLoader(rowRectangle, rawDataSettings);
				for (int j = firstTileColumn; j <= lastTileColumn; j++)
				{
					int columnStart = j * tileWidth;
					int offsetX = ((j == firstTileColumn) ? (rect.X % tileWidth) : 0);
					// In the example, column 1 gives offsetX 8 and width 24 and column 2 gives
					// width 90-64 = 26, which together make the rect's 50.
					int width = ((j != lastTileColumn) ? (tileWidth - offsetX) : (rect.Right - columnStart - offsetX));
					int tileIndex = i * tilesPerRow + j;
					// The rectangle passed to the sink is relative to the tile. It is moved to
					// image coordinates only after data comes back, and a null result skips that
					// tile.
					Rectangle tileRectangle = new Rectangle(offsetX, offsetY, width, height);
					byte[] tileData = tileLoader.LoadTile(tileIndex, j, i, tileRectangle);
					if (tileData != null)
					{
						tileRectangle.Offset(columnStart, rowStart);
						rowLoader.Process(tileRectangle, tileData, tileRectangle.Location, new Point(tileRectangle.Right, tileRectangle.Bottom));
					}
				}
				if (rowLoader.GetBuffer() != null)
				{
					loader.Process(rowRectangle, rowLoader.GetBuffer(), rowRectangle.Location, new Point(rowRectangle.Right, rowRectangle.Bottom), loadOptions);
				}
			}
			else if (lastTileColumn == firstTileColumn)
			{
				int column = firstTileColumn;
				int columnStart = column * tileWidth;
				int offsetX = rect.X % tileWidth;
				int width = rect.Right - columnStart - offsetX;
				int tileIndex = i * tilesPerRow + column;
				Rectangle tileRectangle = new Rectangle(offsetX, offsetY, width, height);
				byte[] tileData = tileLoader.LoadTile(tileIndex, column, i, tileRectangle);
				if (tileData != null)
				{
					tileRectangle.Offset(columnStart, rowStart);
					loader.Process(tileRectangle, tileData, tileRectangle.Location, new Point(tileRectangle.Right, tileRectangle.Bottom), loadOptions);
				}
			}
		}
	}
}
