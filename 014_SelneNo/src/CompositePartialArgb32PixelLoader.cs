/*
 * Fans one call out to several pixel loaders. Process hands the same area, shared argb32Pixels
 * array and scan corners to each loader in array order. A later loader therefore sees the pixels
 * earlier ones wrote, and an empty array does nothing.
 */
using SelneNo;

sealed class CompositePartialArgb32PixelLoader : IPartialArgb32PixelLoader
{
    private readonly IPartialArgb32PixelLoader[] loaders;

    public CompositePartialArgb32PixelLoader(IPartialArgb32PixelLoader[] loaders)
    {
        this.loaders = loaders;
    }

    public void Process(Rectangle area, int[] argb32Pixels, Point scanTopLeft, Point scanBottomRight)
    {
        foreach (var pixelLoader in loaders)
        {
            pixelLoader.Process(area, argb32Pixels, scanTopLeft, scanBottomRight);
        }
    }
}
