/// <summary>
/// Builds per-byte lookup tables of 15-bit RGB palette colors.
/// </summary>
internal sealed class Lookup16TableBuilder : PackedPalette16TableBase
{
    public Lookup16TableBuilder()
    {
    }

    /// <summary>
    /// For every possible input byte, precomputes the output of all PixelsPerByte pixels packed
    /// into it, BytesPerPixel bytes each, so one table holds the converted form of a whole input
    /// byte.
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
                // Pixels are read from the most significant bits first, and pixel i sits (i + 1) *
                // BitsPerPixel bits below the top. With 2 bits per pixel, pixel 0 of 0xE4 is 0xE4
                // >> 6 = 3 and pixel 3 is the bottom two bits, 0, each then masked with IndexMask.
                int index = (value >> (8 - (i + 1) * BitsPerPixel)) & IndexMask;
                int color = palette[index];
                int red = color >> 16 & 255;
                int green = color >> 8 & 255;
                int blue = color & 255;
                // Dividing by 255/31 and adding 0.5 rounds each 0..255 channel to 0..31. Blue
                // fills bits 0-4, green bits 5-9 and red bits 10-14, so pure red 255 becomes 31 <<
                // 10 = 0x7C00.
                int packed = 31 & (int)(blue / 8.225806451612904 + 0.5)
                    | (31 & (int)(green / 8.225806451612904 + 0.5)) << 5
                    | (31 & (int)(red / 8.225806451612904 + 0.5)) << 10;
                // The 15-bit value is stored low byte first, so 0x7C00 is written as 0x00, 0x7C.
                tables[value][position++] = (byte)packed;
                tables[value][position++] = (byte)((packed & 0xFF00) >> 8);
            }
        }
        return tables;
    }
}
