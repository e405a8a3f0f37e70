/*
 * Fills a caller's pixel buffer with ARGB pixels from the wrapped raster image. The area is
 * half-open from "from" to "toExclusive", and the loaded block is copied to the buffer's top-left
 * corner.
 */
using Aspose.PSD;

/// <summary>
/// Loads the ARGB pixels of the requested area from a raster image.
/// </summary>
internal sealed class RasterPixelLoader : IPartialArgb32PixelLoader
{
    private readonly RasterImage rasterImage;

    public RasterPixelLoader(RasterImage rasterImageInstance)
    {
        this.rasterImage = rasterImageInstance;
    }

    public void Process(Rectangle bounds, int[] pixels, Point from, Point toExclusive)
    {
        // toExclusive is not part of the area. For example, from (2,3) to (6,5) gives a 4×2
        // rectangle.
        var rect = new Rectangle(from.X, from.Y, toExclusive.X - from.X, toExclusive.Y - from.Y);
        var pixelsOriginal = this.rasterImage.LoadArgb32Pixels(rect);
        var targetRectangle = new Rectangle(Point.Empty, rect.Size);

        ImageBlender.CopySubRegion(
            pixelsOriginal,
            targetRectangle,
            pixels,
            targetRectangle);
    }
}
