using System.Collections.Generic;

/// <summary>
/// Finds the nearest entry of a palette for a color, remembering each answer.
/// </summary>
internal sealed class CachedColorPalette
{
    private readonly Aspose.PSD.IColorPalette palette;

    private readonly Dictionary<int, int> nearestIndexes = new Dictionary<int, int>();

    public CachedColorPalette(Aspose.PSD.IColorPalette palette)
    {
        this.palette = palette;
    }

    public int GetNearestColorIndex(int argb)
    {
        int index;
        if (!this.nearestIndexes.TryGetValue(argb, out index))
        {
            index = this.palette.GetNearestColorIndex(argb);
            this.nearestIndexes[argb] = index;
        }

        return index;
    }
}
