/*
 * Exposes a raster image's cached flag, bits per pixel, width and height by returning values held
 * in read-only fields.
 */
using SelneNo;

internal sealed class CachedRasterImage : RasterImage
{
    private readonly bool isCached;
    private readonly int bitsPerPixel;
    private readonly int width;
    private readonly int height;

    public override bool IsCached
        => isCached;
    public override int BitsPerPixel
        => bitsPerPixel;
    public override int Width
        => width;
    public override int Height
        => height;
}
