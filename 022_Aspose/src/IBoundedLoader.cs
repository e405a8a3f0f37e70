/*
 * Combines ARGB32 and raw-data raster loading with a query for the bounding rectangle.
 */
using Aspose.PSD;

internal interface IBoundedLoader : IRasterImageArgb32PixelLoader, IRasterImageRawDataLoader {
    Rectangle GetBounds();
}
