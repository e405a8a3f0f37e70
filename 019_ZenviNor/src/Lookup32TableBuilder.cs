/// <summary>
/// Builds per-byte lookup tables of 32-bit palette colors.
/// </summary>
internal sealed class Lookup32TableBuilder : PackedPaletteTableBase
{
    public Lookup32TableBuilder()
    {
    }

    /// <summary>
    /// For each of the 256 byte values, builds one table of PixelsPerByte entries. The packed
    /// indices are decoded high bits first, the same way the 15-bit builder does it.
    /// </summary>
    protected override byte[][] BuildPaletteTables(int[] palette)
    {
        byte[][] tables = new byte[256][];
        int tableLength = BytesPerPixel * PixelsPerByte;
        for (int value = 0; value < 256; value++)
        {
            tables[value] = new byte[tableLength];
            int position = 0;
            for (int i = 0; i < PixelsPerByte; i++)
            {
                // With 4 bits per pixel, value 0xB4 gives 0xB for pixel 0 (shift 4) and 0x4 for
                // pixel 1 (shift 0), each masked with IndexMask. The palette must have an entry
                // for every index the mask allows, or the lookup throws.
                int index = (value >> (8 - (i + 1) * BitsPerPixel)) & IndexMask;
                int color = palette[index];
                byte alpha = (byte)(color >> 24);
                byte red = (byte)(color >> 16);
                byte green = (byte)(color >> 8);
                byte blue = (byte)color;
                // The palette int is written from its lowest byte up: blue, green, red, then
                // alpha.
                tables[value][position++] = blue;
                tables[value][position++] = green;
                tables[value][position++] = red;
                tables[value][position++] = alpha;
            }
        }
        return tables;
    }
}
