/*
 * Cuts a requested image area into per-tile pieces, one tile row at a time. For each piece, the
 * indexer supplies pixels from tile-local coordinates. When a row spans several tile columns, the
 * pieces are gathered into one row-sized PartialArgb32Loader and handed to the loader together; a
 * single-column row goes to the loader directly.
 */
using Aspose.PSD;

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
		// This is a ceiling division: width 100 with tileWidth 32 gives 4 tiles per row, and
		// storage indices are row-major.
		int tilesPerRow = (this.width + this.tileWidth - 1) / this.tileWidth;
		int firstRow = area.Y / this.tileHeight;
		// The last row and column come from the last included pixel. For example, Y=30, Height=10,
		// tileHeight=16 gives rows 1 through 2 (39/16).
		int lastRow = (area.Y + area.Height - 1) / this.tileHeight;
		int firstColumn = area.X / this.tileWidth;
		int lastColumn = (area.X + area.Width - 1) / this.tileWidth;
		for (int i = firstRow; i <= lastRow; i++)
		{
			int tileTop = i * this.tileHeight;
			int offsetY = (i == firstRow) ? (area.Y % this.tileHeight) : 0;
			// Continuing that example, row 1 has offsetY 14 and height 2 (pixels 30 to 31), and
			// row 2 has offsetY 0 and height 40-32=8.
			int pieceHeight = (i == lastRow) ? (area.Bottom - tileTop - offsetY) : (this.tileHeight - offsetY);
			if (lastColumn > firstColumn)
			{
				Rectangle rectangle = new Rectangle(area.X, tileTop + offsetY, area.Width, pieceHeight);
				PartialArgb32Loader rowLoader = new PartialArgb32Loader(rectangle);
				for (int j = firstColumn; j <= lastColumn; j++)
				{
					int tileLeft = j * this.tileWidth;
					int offsetX = (j == firstColumn) ? (area.X % this.tileWidth) : 0;
					int pieceWidth = (j == lastColumn) ? (area.Right - tileLeft - offsetX) : (this.tileWidth - offsetX);
					int storageIndex = i * tilesPerRow + j;
					// The rectangle stays tile-local for the indexer, then is offset into image
					// coordinates before its pixels are placed into the row buffer.
					Rectangle destRect = new Rectangle(offsetX, offsetY, pieceWidth, pieceHeight);
					int[] array = indexer.GetIndices(storageIndex, j, i, destRect);
					if (array != null)
					{
						destRect.Offset(tileLeft, tileTop);
						rowLoader.Process(destRect, array, destRect.Location, new Point(destRect.Right, destRect.Bottom));
					}
				}
				// The combined row is forwarded only when the row loader holds pixels.
				if (rowLoader.GetPixels() != null)
				{
					this.loader.Process(rectangle, rowLoader.GetPixels(), rectangle.Location, new Point(rectangle.Right, rectangle.Bottom));
				}
			}
			else if (lastColumn == firstColumn)
			{
				// With a single column, the piece skips the row buffer and goes straight to the
				// loader.
				int column = firstColumn;
				int tileLeft = column * this.tileWidth;
				int offsetX = area.X % this.tileWidth;
				int pieceWidth = area.Right - tileLeft - offsetX;
				int storageIndex = i * tilesPerRow + column;
				Rectangle rectangle2 = new Rectangle(offsetX, offsetY, pieceWidth, pieceHeight);
				int[] array = indexer.GetIndices(storageIndex, column, i, rectangle2);
				if (array != null)
				{
					rectangle2.Offset(tileLeft, tileTop);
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
