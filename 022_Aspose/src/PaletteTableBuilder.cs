/// <summary>
/// Precomputes 256 lookup tables, one for each possible byte value, holding the red, green and blue
/// bytes of every palette pixel packed into that byte.
/// </summary>
internal sealed class PaletteTableBuilder : LookupBuilderBase
{
    public PaletteTableBuilder() : base()
    {
    }
    protected override byte[][] BuildByteTables(int[] palette)
    {
        int value;
        byte[][] tables = new byte[256][];
        int pixel, color;
        // The loop writes three bytes per pixel, so each table has room only if BytesPerPixel is
        // at least 3.
        int tableLength = BytesPerPixel * PixelsPerByte;
        for (value = 0; value < 256; value++)
        {
            tables[value] = new byte[tableLength];
            int position = 0;
            for (pixel = 0; pixel < PixelsPerByte; pixel++)
            {
                // Pixels are read from the most significant bits first. Example with BitsPerPixel
                // 2 and PixelsPerByte 4: pixel 0 is (value >> 6) & PixelMask and pixel 3 is value
                // & PixelMask. The palette needs an entry for every index PixelMask can produce.
                int index = value >> (8 - (pixel + 1) * BitsPerPixel) & PixelMask;
                color = palette[index];
                // Palette entries are read as red, green and blue in bits 16–23, 8–15 and 0–7; the
                // byte casts drop any higher bits.
                byte red = (byte)(color >> 16);
                byte green = (byte)(color >> 8);
                byte blue = (byte)color;
                tables[value][position++] = red;
                tables[value][position++] = green;
                tables[value][position++] = blue;
            }
        }
        return tables;
    }
}
