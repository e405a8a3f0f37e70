/*
 * Wraps another ARGB loader, replacing each pixel with the mapped index of its nearest palette
 * entry before passing the block on. Results are cached per original pixel value for the loader's
 * lifetime, so repeated colours skip the search.
 */
using System.Collections.Generic;
using ZenviNor;

internal sealed class NearestPaletteLoader : DitheredPixelLoader
{
    private readonly IPartialArgb32PixelLoader loader;

    private readonly int[] paletteEntries;

    private readonly Dictionary<int, int> cache = new Dictionary<int, int>();

    /// <summary>
    /// Rewrites the first Width × Height entries of rowData in place, then forwards the same
    /// rectangle and offsets. When UseTransparentIndex is set, values equal to TransparentIndex are
    /// kept; the test uses the incoming value, before any mapping.
    /// </summary>
    public override void Process(Rectangle rectangle, int[] rowData, Point offset, Point absoluteOffset)
    {
        int width = rectangle.Width;
        int height = rectangle.Height;
        int num = width * height;
        for (int i = 0; i < num; i++)
        {
            int num2 = rowData[i];
            if (base.UseTransparentIndex && num2 == this.TransparentIndex)
            {
                continue;
            }
            if (this.cache.ContainsKey(num2))
            {
                rowData[i] = this.cache[num2];
                continue;
            }
            // The nearest index selects an ARGB value from Palette.Argb32Entries, and MapIndex
            // turns that value into what is stored.
            int nearestColorIndex = PaletteMapper.GetNearestColorIndex(rowData[i]);
            int num3 = this.paletteEntries[nearestColorIndex];
            int num4 = base.MapIndex(num3);
            rowData[i] = num4;
            this.cache[num2] = num4;
        }
        this.loader.Process(rectangle, rowData, offset, absoluteOffset);
    }

    public NearestPaletteLoader(int width, int height, Rectangle screenRect, int pixelsPerByte, IPartialArgb32PixelLoader loader, bool isAlphaSupported, int alpha, int backgroundColor)
        : base(width, height, pixelsPerByte, screenRect, loader, isAlphaSupported, alpha, backgroundColor, null)
    {
        this.loader = loader;
        this.paletteEntries = Palette.Argb32Entries;
    }
}
