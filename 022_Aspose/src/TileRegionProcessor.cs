/*
 * Splits a requested rectangle into tiles, fetches each tile's part from the region provider, and
 * passes the pixels on to the raw data loader. Rows are sized by tileHeight, while the tiles per
 * row, column indexes and column offsets are all sized by the height field. When the rectangle
 * spans more than one column, each tile row's pieces are collected into a RegionCopyRawDataLoader
 * and passed on as one strip. A single column passes each piece straight to the loader.
 */
using Aspose.PSD;

internal sealed class TileRegionProcessor
{
    readonly int width;
    readonly int height;
    readonly int tileHeight;
    readonly IPartialRawDataLoader processor;
    readonly RawDataSettings settings;
    readonly LoadOptions options;

    public TileRegionProcessor(int width, int height, int tileHeight, IPartialRawDataLoader processor, RawDataSettings settings, LoadOptions options)
    {
        this.width = width;
        this.height = height;
        this.tileHeight = tileHeight;
        this.processor = processor;
        this.settings = settings;
        this.options = options;
    }

    public void ProcessRegion(Rectangle rectangle, IRegionDataProvider tileLoader)
    {
        // Rounds up: a width of 300 with a height of 128 gives 3 tiles per row.
        int tilesInRow = (this.width + this.height - 1) / this.height;

        int startTileRow = rectangle.Y / this.tileHeight;
        // The -1 makes the end row inclusive. For example, Y 100, Height 200 and tileHeight 64
        // cover rows 1 to 4.
        int endTileRow = (rectangle.Y + rectangle.Height - 1) / this.tileHeight;
        int startTileColumn = rectangle.X / this.height;
        int endTileColumn = (rectangle.X + rectangle.Width - 1) / this.height;

        // A zero-width rectangle at a column boundary gives an end column below the start, for
        // example X 128 with a height of 128 gives 1 and 0, and matches neither branch, so nothing
        // is processed.
        bool isRoiProcess = endTileColumn > startTileColumn;
        for (int currTileRow = startTileRow; currTileRow <= endTileRow; currTileRow++)
        {
            int tileY = currTileRow * this.tileHeight;
            int firstLinePosInTile = currTileRow == startTileRow ? rectangle.Y % this.tileHeight : 0;
            // This is a line count, not a position. In the example, the first row takes 64 - 36 =
            // 28 lines and row 4 takes 300 - 256 - 0 = 44.
            int lastLinePosInTile = currTileRow == endTileRow
                ? rectangle.Bottom - tileY - firstLinePosInTile
                : this.tileHeight - firstLinePosInTile;
            if (isRoiProcess)
            {
                // The strip covers the rectangle's full width and only this tile row's lines, in
                // image coordinates.
                Rectangle roiRect = new Rectangle(rectangle.X, tileY + firstLinePosInTile, rectangle.Width, lastLinePosInTile);
                RegionCopyRawDataLoader roiSettings = new RegionCopyRawDataLoader(roiRect, this.settings);
                for (int currTileColumn = startTileColumn; currTileColumn <= endTileColumn; currTileColumn++)
                {
                    int tileX = currTileColumn * this.height;
                    int firstTileHorPos = currTileColumn == startTileColumn ? rectangle.X % this.height : 0;
                    int lastTileHorPos = currTileColumn == endTileColumn
                        ? rectangle.Right - tileX - firstTileHorPos
                        : this.height - firstTileHorPos;

                    // Tiles are numbered row-major, row times tiles per row plus column.
                    int currentTile = currTileRow * tilesInRow + currTileColumn;

                    // The rectangle is in tile-local coordinates for the provider, then moved to
                    // image coordinates before it is merged.
                    Rectangle tileRect = new Rectangle(firstTileHorPos, firstLinePosInTile, lastTileHorPos, lastLinePosInTile);
                    byte[] data = tileLoader.GetRegionBytes(currentTile, currTileColumn, currTileRow, tileRect);
                    // Tiles the provider returns no data for are skipped; the rest of the row is
                    // still merged.
                    if (data == null)
                        continue;

                    tileRect.Offset(tileX, tileY);
                    roiSettings.Process(tileRect, data, tileRect.Location, new Point(tileRect.Right, tileRect.Bottom));
                }

                // The loader is called for this strip only if the collector ended up with a
                // buffer.
                if (roiSettings.GetBuffer() != null)
                    this.processor.Process(roiRect, roiSettings.GetBuffer(), roiRect.Location, new Point(roiRect.Right, roiRect.Bottom), this.options);
            }
            else if (endTileColumn == startTileColumn)
            {
                int startTileColumnFromEnd = startTileColumn;

                int tileX = startTileColumnFromEnd * this.height;
                int firstTileHorPos = rectangle.X % this.height;
                int lastTileHorPos = rectangle.Right - tileX - firstTileHorPos;

                int currentTile = currTileRow * tilesInRow + startTileColumnFromEnd;

                Rectangle tileRect = new Rectangle(firstTileHorPos, firstLinePosInTile, lastTileHorPos, lastLinePosInTile);
                byte[] data = tileLoader.GetRegionBytes(currentTile, startTileColumnFromEnd, currTileRow, tileRect);
                if (data != null)
                {
                    tileRect.Offset(tileX, tileY);
                    this.processor.Process(tileRect, data, tileRect.Location, new Point(tileRect.Right, tileRect.Bottom), this.options);
                }
            }
        }
    }
}
