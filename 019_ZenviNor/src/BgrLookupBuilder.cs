/// <summary>
/// Builds a 256-row lookup that turns any packed index byte into 3-byte colours, one per pixel
/// packed in that byte. Each colour is written low palette byte first: bits 0–7, then 8–15, then
/// 16–23.
/// </summary>
internal sealed class BgrLookupBuilder : IndexedBitmapDecoder
{
    protected override byte[][] BuildPalette(int[] palette)
    {
        int y, x;
        byte[][] colors = new byte[256][];
        int yComponentIndex;
        int tableSize = this.BytesPerRow * this.euil;
        for (y = 0; y < 256; y++)
        {
            colors[y] = new byte[tableSize];
            x = 0;
            for (yComponentIndex = 0; yComponentIndex < this.euil; yComponentIndex++)
            {
                // Subtraction binds before the shift: with DestBitsPerPixel 2, pixel 0 shifts by 6
                // and pixel 3 by 0, before PixelMask is applied.
                int paletteIndex = (y >> 8 - ((yComponentIndex + 1) * this.DestBitsPerPixel)) & this.PixelMask;
                int color = palette[paletteIndex];
                byte alpha = (byte)(color >> 16);
                byte red = (byte)(color >> 8);
                byte green = (byte)color;
                colors[y][x++] = green;
                colors[y][x++] = red;
                colors[y][x++] = alpha;
            }
        }

        return colors;
    }
}
