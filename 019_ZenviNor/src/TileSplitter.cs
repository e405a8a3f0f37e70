/// <summary>
/// Splits a region of an image into the tiles it overlaps, asks an IRectangleMapper for each tile's
/// pixels and sends them to the IRegionFiller given at construction. Tiles are indexed row by row,
/// using the number of tiles across the image width. When a tile row spans several columns, its
/// pieces are gathered in a ClippedBitmapBuffer and sent as one strip. A single-column row goes
/// straight to the target.
/// </summary>
internal sealed class TileSplitter
{
    private readonly int imageWidth;
    
    private readonly int tileWidth;
    
    private readonly int tileHeight;
    
    private readonly IRegionFiller target;
    
    public TileSplitter(int imageWidth, int tileWidth, int tileHeight, IRegionFiller target) {
        this.imageWidth = imageWidth;
        this.tileWidth = tileWidth;
        this.tileHeight = tileHeight;
        this.target = target;
    }
    
    public void SplitRegion(ZenviNor.Rectangle region, IRectangleMapper mapper) {
        // Ceiling division: image width 100 and tile width 32 give 4 tiles across.
        int tilesAcross = ((this.imageWidth) + (this.tileWidth) - 1) / (this.tileWidth);
        int firstRow = region.Y / (this.tileHeight);
        int lastRow = (region.Y + region.Height - 1) / (this.tileHeight);
        int firstColumn = region.X / (this.tileWidth);
        int lastColumn = (region.X + region.Width - 1) / (this.tileWidth);
        for (int row = firstRow; row <= lastRow; row++) {
            int rowTop = row * (this.tileHeight);
            // Only the first row starts inside a tile and only the last ends early. Example: tile
            // height 16, region Y 10 and Bottom 40 cover rows 0 to 2 with heights 6, 16 and 8.
            int offsetY = (row == firstRow) ? (region.Y % (this.tileHeight)) : 0;
            int rowHeight = (row == lastRow) ? (region.Bottom - rowTop - offsetY) : ((this.tileHeight) - offsetY);
            if (lastColumn > firstColumn) {
                ZenviNor.Rectangle rowRect = new ZenviNor.Rectangle(region.X, rowTop + offsetY, region.Width, rowHeight);
                ClippedBitmapBuffer buffer = new ClippedBitmapBuffer(rowRect);
                for (int column = firstColumn; column <= lastColumn; column++) {
                    int columnLeft = column * (this.tileWidth);
                    int offsetX = (column == firstColumn) ? (region.X % (this.tileWidth)) : 0;
                    int columnWidth = (column == lastColumn) ? (region.Right - columnLeft - offsetX) : ((this.tileWidth) - offsetX);
                    int tileIndex = (row * tilesAcross) + column;
                    // The mapper gets the rectangle in tile-local coordinates. It is moved to
                    // image coordinates only after pixels come back, and a null result leaves that
                    // part unfilled.
                    ZenviNor.Rectangle tileRect = new ZenviNor.Rectangle(offsetX, offsetY, columnWidth, rowHeight);
                    int[] pixels = mapper.MapRectangle(tileIndex, column, row, tileRect);
                    if (pixels != null) {
                        tileRect.Offset(columnLeft, rowTop);
                        buffer.FillRegion(tileRect, pixels, tileRect.Location, new ZenviNor.Point(tileRect.Right, tileRect.Bottom));
                    }
                }
                // The strip is passed on only when the buffer returns a non-null array.
                if (buffer.GetBuffer() != null) {
                    this.target.FillRegion(rowRect, buffer.GetBuffer(), rowRect.Location, new ZenviNor.Point(rowRect.Right, rowRect.Bottom));
                }
            }
            else if (lastColumn == firstColumn) {
                int column = firstColumn;
                int columnLeft = column * (this.tileWidth);
                int offsetX = region.X % (this.tileWidth);
                int columnWidth = region.Right - columnLeft - offsetX;
                int tileIndex = (row * tilesAcross) + column;
                ZenviNor.Rectangle tileRect = new ZenviNor.Rectangle(offsetX, offsetY, columnWidth, rowHeight);
                int[] pixels = mapper.MapRectangle(tileIndex, column, row, tileRect);
                if (pixels != null) {
                    tileRect.Offset(columnLeft, rowTop);
                    this.target.FillRegion(tileRect, pixels, tileRect.Location, new ZenviNor.Point(tileRect.Right, tileRect.Bottom));
                }
            }
        }
    }
}
