/*
 * Picks a tile loader by depth: images above 32 bits per pixel get PartialPixelLoader4, and all
 * others get PartialArgbLoader4.
 */
using SelneNo;

[Api]
internal static class RasterTileFactory
{
    [Api]
    public static PixelProcessor3 CreateTile(RasterCachedImage image, int width, int height)
    {
        if(image.BitsPerPixel > 32)
            return new PartialPixelLoader4(image, width, height);
        return new PartialArgbLoader4(image, width, height);
    }
}
