/*
 * Pairs a rectangle with an int pixel array; the getters return the very references given to the
 * constructor, so the array is shared, not copied.
 */
using SelneNo;

internal sealed class PixelBlock
{
    private readonly Rectangle selectedArea;

    private readonly int[] areaPixels;

    public PixelBlock(Rectangle area, int[] pixels)
    {
        selectedArea = area;
        areaPixels = pixels;
    }

    public Rectangle GetBounds()
    {
        return selectedArea;
    }

    public int[] GetPixels()
    {
        return areaPixels;
    }
}
