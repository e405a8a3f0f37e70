/// <summary>
/// Builds a 256-row table that maps every packed index byte to three bytes per palette pixel: red,
/// green and blue, taken from bits 16–23, 8–15 and 0–7 of the palette entry.
/// </summary>
internal sealed class RgbPaletteBuilder : PaletteBuilderBase2
{
    public RgbPaletteBuilder()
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
                // Indices are read from the most significant bits first, so the first pixel of a
                // byte comes from its top BitsPerPixel bits.
                int paletteIndex = (value >> (8 - (pixel + 1) * BitsPerPixel)) & IndexMask;
                int color = palette[paletteIndex];
                table[value][position++] = (byte)(color >> 16);
                table[value][position++] = (byte)(color >> 8);
                table[value][position++] = (byte)color;
            }
        }
        return table;
    }
}
