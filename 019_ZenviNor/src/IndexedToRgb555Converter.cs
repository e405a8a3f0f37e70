/// <summary>
/// Builds a 256-entry table mapping each packed index byte, high bits first, to palette colors as
/// 15-bit values: blue in bits 0 to 4, green 5 to 9, red 10 to 14. The low byte comes first.
/// Dividing a channel by 8.2258 and rounding takes 255 to 31, so white packs to 0x7FFF, stored FF
/// then 7F.
/// </summary>
internal sealed class IndexedToRgb555Converter : IndexedColorConverter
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
                int red = (color >> 16) & 255;
                int green = (color >> 8) & 255;
                int blue = color & 255;
                int packed = (31 & (int)(blue / 8.225806451612904 + 0.5))
                    | ((31 & (int)(green / 8.225806451612904 + 0.5)) << 5)
                    | ((31 & (int)(red / 8.225806451612904 + 0.5)) << 10);
                table[value][offset++] = (byte)packed;
                table[value][offset++] = (byte)((packed & 0xFF00) >> 8);
            }
        }
        return table;
    }
}
