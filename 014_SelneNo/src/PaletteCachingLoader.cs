/*
 * Replaces each pixel in place with the MapIndex result for its nearest color in the fixed
 * Argb32PaletteTable. It then passes the rectangle and the rewritten array to the wrapped loader.
 * When transparency is on, pixels equal to the transparent value are left untouched. Results are
 * memoised per input color unless OutputSink().bybj() is true.
 */
using System;
using System.Collections.Generic;

using SelneNo;

internal sealed class PaletteCachingLoader : PartialArgb32Loader
{
    private readonly IPartialArgb32PixelLoader loader;

    private readonly int[] paletteEntries;

    /// <summary>
    /// Cache from input color to result, kept for the loader's lifetime, so colors met in earlier
    /// Process calls skip the nearest-color search.
    /// </summary>
    private readonly Dictionary<int, int> colorCache = new Dictionary<int, int>();

    public PaletteCachingLoader(int firstValue, int secondValue, Rectangle area, int thirdValue, IPartialArgb32PixelLoader target, bool useTransparency, int transparentColor, int lastValue) : base(firstValue, secondValue, thirdValue, area, target, useTransparency, transparentColor, lastValue, (IColorPalette)null)
    {
        loader = target;
        paletteEntries = Argb32PaletteTable.Argb32Entries;
    }

    public override void Process(Rectangle pixelsRectangle, int[] pixels, Point start, Point end)
    {
        int index, color;

        int count = pixelsRectangle.Width * pixelsRectangle.Height;
        // A positive limit caps the pixel count. For example, a 100 by 50 rectangle gives 5000
        // pixels and throws OutOfMemoryException before any change if asiw returns 4000. A limit
        // of zero or less skips the check.
        if (MemoryLimit.asiw() > 0 && count > MemoryLimit.asiw())
            throw new OutOfMemoryException();

        bool useCache = !OutputSink().bybj();

        for (index = 0; index < count; index++)
        {
            color = pixels[index];
            if (hasTransparency && color == transparentIndex)
                continue;
            if (useCache)
            {
                if (colorCache.ContainsKey(color))
                    pixels[index] = colorCache[color];
                else
                {
                    var nearestIndexedColor = paletteEntries[Argb32PaletteTable.GetNearestColorIndex(color)];
                    int gotColorIndex = MapIndex(nearestIndexedColor);
                    pixels[index] = gotColorIndex;
                    colorCache[color] = gotColorIndex;
                }
            }
            else
            {
                var nearestIndexedColor = paletteEntries[Argb32PaletteTable.GetNearestColorIndex(color)];
                int gotColorIndex = MapIndex(nearestIndexedColor);
                pixels[index] = gotColorIndex;
            }
        }

        loader.Process(pixelsRectangle, pixels, start, end);
    }
}
