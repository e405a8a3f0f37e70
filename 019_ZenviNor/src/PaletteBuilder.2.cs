/// <summary>
/// Builds a 256-entry table that turns each packed byte of palette indices directly into 15-bit
/// color values, two bytes per pixel with the low byte first.
/// </summary>
internal sealed class PaletteBuilder : PaletteBuilderBase
{
    public PaletteBuilder()
    {
    }

    protected override byte[][] BuildTable(int[] palette)
    {
        int value;
        byte[][] table = new byte[256][];
        int index, pixel, color, packed;
        int rowLength = BytesPerPixel * PixelsPerByte;
        for (value = 0; value < 256; value++)
        {
            table[value] = new byte[rowLength];
            index = 0;
            for (pixel = 0; pixel < PixelsPerByte; pixel++)
            {
                // Precedence makes this (value >> (8 - (pixel + 1) * BitsPerPixel)) & PixelMask,
                // taking indices from the high bits first; with 4 bits per pixel and mask 15,
                // value 0xA3 gives index 10 and then 3.
                int paletteIndex = value >> 8 - (pixel + 1) * BitsPerPixel & PixelMask;
                color = palette[paletteIndex];
                int red = (color >> 16) & 255;
                int green = (color >> 8) & 255;
                int blue = (color) & 255;
                // Dividing by 255 / 31 and adding 0.5 before truncation maps each 8-bit channel to
                // 5 bits (255 to 31, 128 to 16), packed with blue in bits 0-4, green in bits 5-9
                // and red in bits 10-14.
                packed = (31 & (int)(blue / 8.225806451612904 + 0.5)) | ((31 & (int)(green / 8.225806451612904 + 0.5)) << 5) | ((31 & (int)(red / 8.225806451612904 + 0.5)) << 10);
                table[value][index++] = (byte)packed;
                table[value][index++] = (byte)((packed & 65280) >> 8);
            }
        }
        return table;
    }
}
