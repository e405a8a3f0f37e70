/*
 * Splits a requested pixel rectangle along a tile grid and forwards the pixels to a partial
 * raw-data loader. ProcessTiles walks tile rows top to bottom and asks the pixel source for each
 * overlapped tile in tile-local coordinates. It shifts each result to image coordinates, then
 * either stitches a multi-tile band in a RawDataLoader or passes a single tile straight through.
 * Tiles for which the source returns null are skipped.
 */
using SelneNo;

internal sealed class TileLoader
{
    private readonly int imageWidth;
    private readonly int tileWidth;
    private readonly int tileHeight;
    private readonly SelneNo.IPartialRawDataLoader loader;
    private readonly SelneNo.RawDataSettings settings;
    private readonly SelneNo.LoadOptions options;

    public TileLoader(int width, int tileSizeX, int tileSizeY, SelneNo.IPartialRawDataLoader rawDataLoader, SelneNo.RawDataSettings rawDataSettings, SelneNo.LoadOptions loadOptions)
    {
        imageWidth = width;
        tileWidth = tileSizeX;
        tileHeight = tileSizeY;
        loader = rawDataLoader;
        settings = rawDataSettings;
        options = loadOptions;
    }

    public void ProcessTiles(SelneNo.Rectangle rectangle, IPixelSource3 source)
    {
        int row;
        int column;
        int firstColumn;
        int rowOffset;
        int lastColumn;
        int rowTop;
        int rowHeight;
        RawDataLoader rowLoader;
        int columnOffset;
        int singleColumn;

        // Ceiling division: an image width of 1000 with 256-wide tiles gives (1000 + 255) / 256 =
        // 4 tiles per row, so the tile index is row * 4 + column.
        int tilesPerRow = (imageWidth + tileWidth - 1) / tileWidth;
        int firstRow = rectangle.Y / tileHeight;
        // The -1 keeps an edge-aligned end from adding a tile: Y = 100, Height = 156 and
        // tileHeight 128 give rows 0 to 255 / 128 = 1.
        int lastRow = (rectangle.Y + rectangle.Height - 1) / tileHeight;
        firstColumn = rectangle.X / tileWidth;
        lastColumn = (rectangle.X + rectangle.Width - 1) / tileWidth;
        for (row = firstRow; row <= lastRow; row++)
        {
            rowTop = row * tileHeight;
            // Only the first row starts inside a tile, and only the last may end early. For Y =
            // 100, Height = 300 and tileHeight 128, the row heights are 28, 128, 128 and 16, which
            // sum to 300.
            rowOffset = row == firstRow ? rectangle.Y % tileHeight : 0;
            rowHeight = row == lastRow ? rectangle.Bottom - rowTop - rowOffset : tileHeight - rowOffset;
            int columnLeft;
            byte[] tileData;
            int singleLeft;
            int singleOffset;
            byte[] singleData;
            // A band spanning several columns is stitched first. Neither branch runs when
            // lastColumn is below firstColumn, as for a zero-width rectangle at X = 256 with
            // 256-wide tiles.
            if (lastColumn > firstColumn)
            {
                SelneNo.Rectangle rowRectangle = new SelneNo.Rectangle(rectangle.X, rowTop + rowOffset, rectangle.Width, rowHeight);
                rowLoader = new RawDataLoader(rowRectangle, settings);
                for (column = firstColumn; column <= lastColumn; column++)
                {
                    columnLeft = column * tileWidth;
                    columnOffset = column == firstColumn ? rectangle.X % tileWidth : 0;
                    int columnWidth = column == lastColumn ? rectangle.Right - columnLeft - columnOffset : tileWidth - columnOffset;
                    int tileIndex = row * tilesPerRow + column;
                    // Offsets here are positions inside the tile, not in the image.
                    SelneNo.Rectangle tileRectangle = new SelneNo.Rectangle(columnOffset, rowOffset, columnWidth, rowHeight);
                    tileData = source.GetPixels(tileIndex, column, row, tileRectangle);
                    if (tileData != null)
                    {
                        // Shifts the same rectangle to image coordinates before it goes into the
                        // row buffer.
                        tileRectangle.Offset(columnLeft, rowTop);
                        rowLoader.Process(tileRectangle, tileData, tileRectangle.Location, new SelneNo.Point(tileRectangle.Right, tileRectangle.Bottom));
                    }
                }

                // The whole band reaches the outer loader in one call, and only when Buffer() is
                // non-null.
                if (rowLoader.Buffer() != null)
                {
                    loader.Process(rowRectangle, rowLoader.Buffer(), rowRectangle.Location, new SelneNo.Point(rowRectangle.Right, rowRectangle.Bottom), options);
                }
            }
            else if (lastColumn == firstColumn)
            {
                // A single column skips the row buffer. singleWidth equals rectangle.Width,
                // because singleLeft + singleOffset equals rectangle.X.
                singleColumn = firstColumn;
                singleLeft = singleColumn * tileWidth;
                singleOffset = rectangle.X % tileWidth;
                int singleWidth = rectangle.Right - singleLeft - singleOffset;
                int singleIndex = row * tilesPerRow + singleColumn;
                SelneNo.Rectangle singleRectangle = new SelneNo.Rectangle(singleOffset, rowOffset, singleWidth, rowHeight);
                singleData = source.GetPixels(singleIndex, singleColumn, row, singleRectangle);
                if (singleData != null)
                {
                    singleRectangle.Offset(singleLeft, rowTop);
                    loader.Process(singleRectangle, singleData, singleRectangle.Location, new SelneNo.Point(singleRectangle.Right, singleRectangle.Bottom), options);
                }
            }
        }
    }
}
