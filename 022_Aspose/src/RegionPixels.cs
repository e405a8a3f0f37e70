/*
 * Immutable pairing of a rectangle with a pixel array; the array reference is stored and returned
 * as given, not copied.
 */
using Aspose.PSD;

/// <summary>
/// Pixels of a rectangular region.
/// </summary>
internal sealed class RegionPixels
{
    private readonly Rectangle bounds;
    private readonly int[] pixels;

    public RegionPixels(Rectangle bounds, int[] pixels)
    {
        this.bounds = bounds;
        this.pixels = pixels;
    }

    public Rectangle Bounds()
    {
        return bounds;
    }

    public int[] Pixels()
    {
        return pixels;
    }
}
