/*
 * Copies pixels for an image area that may cross tile boundaries into a pixel loader. RenderTiles
 * walks the tile rows the area covers and asks the source for each covered tile's part in
 * tile-local coordinates, then shifts it to image coordinates. When several tile columns are
 * covered, it gathers them into one strip per row before a single loader call; a single column
 * goes straight through.
 */
using SelneNo;

internal sealed class TileRasterizer
{
    public TileRasterizer(int imageWidth, int tileWidth, int tileHeight, IPartialArgb32PixelLoader pixelLoader)
    {
        this.imageWidth = imageWidth;
        this.tileWidth = tileWidth;
        this.tileHeight = tileHeight;
        this.pixelLoader = pixelLoader;
    }

    public void RenderTiles(Rectangle area, IHistogramSource source)
    {
        // Tile indices are row-major over ceil(imageWidth / tileWidth) columns; an image width of
        // 100 with 32-pixel tiles gives 4.
        int tilesAcross = (imageWidth + tileWidth - 1) / tileWidth;
        int firstRow = area.Y / tileHeight;
        int lastRow = (area.Y + area.Height - 1) / tileHeight;
        int firstColumn = area.X / tileWidth;
        int lastColumn = (area.X + area.Width - 1) / tileWidth;
        for (int row = firstRow; row <= lastRow; row++)
        {
            int tileTop = row * tileHeight;
            // Only the first covered row starts inside its tile, and only the last ends early.
            // With 32-pixel tiles, area Y 10 and height 30: row 0 gets offset 10 and height 22,
            // and row 1 gets offset 0 and height 40 - 32 = 8.
            int offsetY = row == firstRow ? area.Y % tileHeight : 0;
            int height = row == lastRow ? area.Bottom - tileTop - offsetY : tileHeight - offsetY;
            if (lastColumn > firstColumn)
            {
                Rectangle rowRectangle = new Rectangle(area.X, tileTop + offsetY, area.Width, height);
                PartialArgbLoader rowLoader = new PartialArgbLoader(rowRectangle, new Point(0, 0));
                for (int column = firstColumn; column <= lastColumn; column++)
                {
                    int tileLeft = column * tileWidth;
                    int offsetX = column == firstColumn ? area.X % tileWidth : 0;
                    // Columns split the same way: area X 40 and width 50 give column 1 starting at
                    // 8 with width 24, and column 2 with width 90 - 64 = 26.
                    int width = column == lastColumn ? area.Right - tileLeft - offsetX : tileWidth - offsetX;
                    int tileIndex = row * tilesAcross + column;
                    Rectangle rect = new Rectangle(offsetX, offsetY, width, height);
                    int[] pixels = source.GetHistogram(tileIndex, column, row, rect);
                    // Tiles for which the source returns null are skipped.
                    if (pixels != null)
                    {
                        // The tile-local rectangle is shifted to image coordinates before being
                        // written into the strip.
                        rect.Offset(tileLeft, tileTop);
                        rowLoader.Process(rect, pixels, rect.Location, new Point(rect.Right, rect.Bottom));
                    }
                }
                // The strip reaches the pixel loader only when its loader holds a buffer.
                if (rowLoader.Buffer() != null)
                {
                    pixelLoader.Process(rowRectangle, rowLoader.Buffer(), rowRectangle.Location, new Point(rowRectangle.Right, rowRectangle.Bottom));
                }
            }
            else if (lastColumn == firstColumn)
            {
                int column = firstColumn;
                int tileLeft = column * tileWidth;
                int offsetX = area.X % tileWidth;
                int width = area.Right - tileLeft - offsetX;
                int tileIndex = row * tilesAcross + column;
                Rectangle rect2 = new Rectangle(offsetX, offsetY, width, height);
                int[] pixels2 = source.GetHistogram(tileIndex, column, row, rect2);
                if (pixels2 != null)
                {
                    rect2.Offset(tileLeft, tileTop);
                    pixelLoader.Process(rect2, pixels2, rect2.Location, new Point(rect2.Right, rect2.Bottom));
                }
            }
        }
    }

    private readonly int imageWidth;

    private readonly int tileWidth;

    private readonly int tileHeight;

    private readonly IPartialArgb32PixelLoader pixelLoader;
}
