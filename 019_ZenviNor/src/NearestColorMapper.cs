/*
 * Maps colors to palette indexes for an indexed bitmap and remembers each answer by ARGB value.
 * Fully transparent colors map to the first palette entry with zero alpha; others map to the entry
 * with the smallest squared RGB distance. TransformPalette writes the same palette into the output
 * item buffer.
 */
using System.Collections.Generic;
using System.Security;

[SecurityCritical]
internal sealed class NearestColorMapper : IndexedBitmapConverter
{
    private Dictionary<int, byte> cache;
    protected Color2[] palette;

    internal NearestColorMapper(List<Color2> colors) : base(true)
    {
        cache = new Dictionary<int, byte>();
        // The list is copied into an array, so later changes to the list do not change the
        // palette.
        palette = new Color2[colors.Count];
        colors.CopyTo(palette);
    }

    [SecurityCritical]
    protected override byte MapPixel(Color2 color)
    {
        // Zero is the fallback: it is returned when no transparent entry exists for a transparent
        // color, or when the palette is empty.
        byte index = 0;
        int key = color.ToArgb();
        if (cache.ContainsKey(key))
        {
            index = cache[key];
        }
        else
        {
            // Only alpha zero is handled specially; any partial alpha is ignored and matched on
            // RGB alone.
            if (color.GetA() == 0)
            {
                for (int i = 0; i < palette.Length; i++)
                {
                    if (palette[i].GetA() == 0)
                    {
                        index = (byte)i;
                        break;
                    }
                }
            }
            else
            {
                int bestDistance = int.MaxValue;
                int red = color.GetR();
                int green = color.GetG();
                int blue = color.GetB();
                for (int i = 0; i < palette.Length; i++)
                {
                    Color2 entry = palette[i];
                    int dr = entry.GetR() - red;
                    int dg = entry.GetG() - green;
                    int db = entry.GetB() - blue;
                    // Example: color (10, 20, 30) against entry (12, 18, 30) gives 4 + 4 + 0 = 8.
                    int distance = dr * dr + dg * dg + db * db;
                    // The strict comparison keeps the lowest index on ties, and an exact match
                    // stops the search early.
                    if (distance < bestDistance)
                    {
                        index = (byte)i;
                        bestDistance = distance;
                        if (distance == 0)
                        {
                            break;
                        }
                    }
                }
            }
            // Each distinct ARGB value is searched once and later served from the cache.
            cache.Add(key, index);
        }
        return index;
    }

    [SecurityCritical]
    protected override BufferedItems TransformPalette(BufferedItems items)
    {
        for (int i = 0; i < palette.Length; i++)
        {
            // The item buffer must hold at least as many entries as the palette.
            items.GetItems()[i] = palette[i];
        }
        return items;
    }
}
