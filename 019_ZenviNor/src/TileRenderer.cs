/*
 * Copies a rectangular area of a tiled image to a target one tile row at a time. When the area
 * spans several tile columns, the pieces read from each tile are gathered into one ImageTile
 * strip, which is sent to the target once; a single-column area is sent to the target tile by
 * tile. Tiles whose reader returns null are skipped.
 */
using ZenviNor;

internal sealed class TileRenderer
{
    private readonly int imageWidth;

    private readonly int tileWidth;

    private readonly int tileHeight;

    private readonly IRenderOptions2 target;

    private readonly RenderOptions6 options;

    private readonly EntityAppearance appearance;

    public TileRenderer(int imageWidth, int tileWidth, int tileHeight, IRenderOptions2 target, RenderOptions6 options, EntityAppearance appearance)
    {
        this.imageWidth = imageWidth;
        this.tileWidth = tileWidth;
        this.tileHeight = tileHeight;
        this.target = target;
        this.options = options;
        this.appearance = appearance;
    }

    public void RenderTiles(Rectangle area, IImageReader reader)
    {
        // Tiles are numbered row by row with a partial tile counted at the right edge, so an image
        // width of 100 with 32-pixel tiles gives 4 tiles per row.
        int tilesPerRow = (this.imageWidth + this.tileWidth - 1) / this.tileWidth;
        int firstRow = area.Y / this.tileHeight;
        int lastRow = (area.Y + area.Height - 1) / this.tileHeight;
        int firstColumn = area.X / this.tileWidth;
        int lastColumn = (area.X + area.Width - 1) / this.tileWidth;
        for (int row = firstRow; row <= lastRow; row++)
        {
            int rowTop = row * this.tileHeight;
            // With 16-pixel tiles, Y = 20 and Height = 30, rows 1 to 3 get heights of 12, 16 and
            // 2: the first row skips 4 pixels and the last stops at area.Bottom.
            int offsetY = (row == firstRow) ? (area.Y % this.tileHeight) : 0;
            int height = (row == lastRow) ? (area.Bottom - rowTop - offsetY) : (this.tileHeight - offsetY);
            // Several columns are first gathered into one strip so the target gets a single call
            // per row.
            if (lastColumn > firstColumn)
            {
                Rectangle rowRectangle = new Rectangle(area.X, rowTop + offsetY, area.Width, height);
                ImageTile tile = new ImageTile(rowRectangle, this.options);
                for (int column = firstColumn; column <= lastColumn; column++)
                {
                    int columnLeft = column * this.tileWidth;
                    int offsetX = (column == firstColumn) ? (area.X % this.tileWidth) : 0;
                    // With 32-pixel tiles, X = 40 and Width = 50, column 1 gives offset 8 and
                    // width 24, and column 2 gives offset 0 and width 26.
                    int width = (column == lastColumn) ? (area.Right - columnLeft - offsetX) : (this.tileWidth - offsetX);
                    int tileIndex = row * tilesPerRow + column;
                    Rectangle tileRectangle = new Rectangle(offsetX, offsetY, width, height);
                    byte[] pixels = reader.ReadPixels(tileIndex, column, row, tileRectangle);
                    if (pixels != null)
                    {
                        // ReadPixels receives a rectangle relative to its tile, which is shifted
                        // into image coordinates only after the read.
                        tileRectangle.Offset(columnLeft, rowTop);
                        tile.ProcessPixels(tileRectangle, pixels, tileRectangle.Location, new Point(tileRectangle.Right, tileRectangle.Bottom));
                    }
                }
                if (tile.GetPixels() != null)
                {
                    this.target.ProcessPixels(rowRectangle, tile.GetPixels(), rowRectangle.Location, new Point(rowRectangle.Right, rowRectangle.Bottom), this.appearance);
                }
            }
            else if (lastColumn == firstColumn)
            {
                int column = firstColumn;
                int columnLeft = column * this.tileWidth;
                int offsetX = area.X % this.tileWidth;
                int width = area.Right - columnLeft - offsetX;
                int tileIndex = row * tilesPerRow + column;
                Rectangle tileRectangle = new Rectangle(offsetX, offsetY, width, height);
                byte[] pixels = reader.ReadPixels(tileIndex, column, row, tileRectangle);
                if (pixels != null)
                {
                    tileRectangle.Offset(columnLeft, rowTop);
                    this.target.ProcessPixels(tileRectangle, pixels, tileRectangle.Location, new Point(tileRectangle.Right, tileRectangle.Bottom), this.appearance);
                }
            }
        }
    }
}
