/// <summary>
/// Builds a 256-row lookup table that maps each possible packed index byte to the colors of all the
/// palette pixels it holds. Each pixel is written as four bytes in red, green, blue, alpha order,
/// taken from bits 16–23, 8–15, 0–7 and 24–31 of the palette entry.
/// </summary>
internal sealed class ArgbPaletteBuilder : PaletteBuilderBase2
{
    public ArgbPaletteBuilder()
    {
    }

    protected override byte[][] BuildLookupTable(int[] palette)
    {
        byte[][] table = new byte[256][];
        int rowLength = BytesPerEntry * PixelsPerByte;
        for (int value = 0; value < 256; value++)
        {
            table[value] = new byte[rowLength];
            int position = 0;
            for (int pixel = 0; pixel < PixelsPerByte; pixel++)
            {
                // Indices are taken from the most significant bits first. For example, with 2 bits
                // per pixel and a mask of 3, byte 0xD2 yields indices 3, 1, 0, 2.
                int paletteIndex = (value >> (8 - (pixel + 1) * BitsPerPixel)) & IndexMask;
                int color = palette[paletteIndex];
                byte alpha = (byte)(color >> 24);
                byte red = (byte)(color >> 16);
                byte green = (byte)(color >> 8);
                byte blue = (byte)color;
                table[value][position++] = red;
                table[value][position++] = green;
                table[value][position++] = blue;
                table[value][position++] = alpha;
            }
        }
        return table;
    }
}
