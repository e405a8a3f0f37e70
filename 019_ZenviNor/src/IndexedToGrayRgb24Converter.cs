/// <summary>
/// Builds a 256-entry table that maps every packed index byte to its pixels. Indices are read from
/// the high bits first, BitsPerPixel at a time. Each palette color (red in bits 16 to 23) is
/// converted to one luminance gray, written three times. With four bits per pixel, byte 0x3A gives
/// palette entries 3 then 10.
/// </summary>
internal sealed class IndexedToGrayRgb24Converter : IndexedColorConverter
{
    protected override byte[][] CreateLookupTable(int[] palette)
    {
        byte[][] table = new byte[256][];
        int entrySize = BytesPerPixel * PixelsPerByte;
        for (int value = 0; value < 256; value++)
        {
            table[value] = new byte[entrySize];
            int offset = 0;
            for (int i = 0; i < PixelsPerByte; i++)
            {
                int index = (value >> (8 - (i + 1) * BitsPerPixel)) & IndexMask;
                int color = palette[index];
                byte red = (byte)(color >> 16);
                byte green = (byte)(color >> 8);
                byte blue = (byte)color;
                byte gray = (byte)(0.2126 * red + 0.7152 * green + 0.0722 * blue);
                table[value][offset++] = gray;
                table[value][offset++] = gray;
                table[value][offset++] = gray;
            }
        }
        return table;
    }
}
