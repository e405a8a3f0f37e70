/*
 * Chooses a pixel cache by bit depth: images above 32 bits per pixel get HighDepthRasterCache and
 * all others get CachedPixelLoader, each sized to the given width and height.
 */
using SelneNo;

[SingleUse]
internal static class CachedRasterFactory
{
    [SingleUse]
    public static IPixelSource2 CreateCache(RasterCachedImage image, int width, int height)
    {
        IPixelSource2 cache;
        if (image.BitsPerPixel > 32)
        {
            cache = new HighDepthRasterCache(image, width, height);
        }
        else
        {
            cache = new CachedPixelLoader(image, width, height);
        }
        return cache;
    }
}
