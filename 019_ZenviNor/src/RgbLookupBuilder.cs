internal sealed class RgbLookupBuilder : PaletteUnpacker
{
    /// <summary>
    /// Builds a 256-row lookup that turns any packed index byte into 3-byte colours, one per pixel
    /// packed in that byte. Each colour is written high palette byte first: bits 16–23, then 8–15,
    /// then 0–7.
    /// </summary>
    protected override byte[][] BuildLookup(int[] palette)
    {
        int y, x;
        byte[][] colors = new byte[256][];
        int yComponentIndex;
        int tableSize = this.RowBytes * this.PixelsPerByte;
        for (y = 0; y < 256; y++)
        {
            colors[y] = new byte[tableSize];
            x = 0;
            for (yComponentIndex = 0; yComponentIndex < this.PixelsPerByte; yComponentIndex++)
            {
                // Subtraction binds before the shift: with atab 2, pixel 0 shifts by 6 and pixel 3
                // by 0, before PixelMask is applied.
                int paletteIndex = (y >> 8 - ((yComponentIndex + 1) * this.atab)) & this.PixelMask;
                int color = palette[paletteIndex];
                byte alpha = (byte)(color >> 16);
                byte red = (byte)(color >> 8);
                byte green = (byte)color;
                colors[y][x++] = alpha;
                colors[y][x++] = red;
                colors[y][x++] = green;
            }
        }

        return colors;
    }
}
