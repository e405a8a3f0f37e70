/*
 * Reads one pixel's color. SampleColor builds a 1×1 rectangle at the point and has the cache
 * manager process the image. It then requests ARGB pixels for that rectangle with a new
 * ColorSampler as the callback, and Process stores the returned color.
 */
using System;
using SelneNo;

internal sealed class ColorSampler : IPartialArgb32PixelLoader
{
    private Color pix;

    internal static Color SampleColor(RasterImage img, Point position)
    {
        ColorSampler loader = new ColorSampler();
        Rectangle bounds = new SelneNo.Rectangle(position.X, position.Y, 1, 1);
        RasterCacheManager cacheManager = RasterCacheManager.GetInstance();
        // The cache key is the manager's and the image's hash codes combined by XOR.
        cacheManager.ProcessImage(img, cacheManager.GetHashCode() ^ img.GetHashCode());
        cacheManager.ProcessPartialArgb32(img, bounds, loader);
        return loader.pix;
    }

    public void Process(Rectangle bounds, int[] values, Point start, Point pos)
    {
        if (bounds.Width != 1 || bounds.Height != 1)
            throw new ArgumentException("Image must be one pixel size", "bounds");
        // In a 1×1 area values[0] is the only pixel, read as a packed ARGB int.
        pix = Color.FromArgb(values[0]);
    }
}
