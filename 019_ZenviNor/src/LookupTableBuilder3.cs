/// <summary>
/// Builds a 256-entry table that expands each packed byte into 4 bytes (red, green, blue, alpha)
/// per palette pixel. Indices are read from the high bits down, shifting by 8 − (j+1)·BitsPerPixel
/// and masking with PixelMask. With 2 bits per pixel and mask 3, byte 0b11010010 yields indices 3,
/// 1, 0, 2.
/// </summary>
internal sealed class LookupTableBuilder3 : PaletteUnpacker
{
    protected sealed override byte[][] BuildLookup(int[] palette)
    {
        byte[][] table = new byte[256][];
        int entrySize = RowBytes * PixelsPerByte;
        for (int i = 0; i < 256; i++)
        {
            table[i] = new byte[entrySize];
            int position = 0;
            for (int j = 0; j < PixelsPerByte; j++)
            {
                int index = (i >> 8 - (j + 1) * BitsPerPixel) & PixelMask;
                int color = palette[index];
                byte alpha = (byte)(color >> 24);
                byte red = (byte)(color >> 16);
                byte green = (byte)(color >> 8);
                byte blue = (byte)color;
                table[i][position++] = red;
                table[i][position++] = green;
                table[i][position++] = blue;
                table[i][position++] = alpha;
            }
        }
        return table;
    }
}
