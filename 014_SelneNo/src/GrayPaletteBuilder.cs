/// <summary>
/// Precomputes, for all 256 byte values, the pixels that a packed byte of palette indices expands
/// to, written as three equal gray bytes per pixel. Indices are read from the high bits down. Each
/// palette color's red, green and blue are combined with weights 0.2126, 0.7152 and 0.0722 and
/// truncated, so pure red gives 54.
/// </summary>
internal sealed class GrayPaletteBuilder : PaletteBuilderBase
{
    protected override byte[][] BuildPalette(int[] palette)
    {
        byte[][] table = new byte[256][];
        int entrySize = bytesPerEntry * pixelsPerByte;
        for (int value = 0; value < 256; value++)
        {
            table[value] = new byte[entrySize];
            int position = 0;
            for (int pixel = 0; pixel < pixelsPerByte; pixel++)
            {
                int index = (value >> (8 - (pixel + 1) * bitsPerPixel)) & pixelMask;
                int color = palette[index];
                byte red = (byte)(color >> 16);
                byte green = (byte)(color >> 8);
                byte blue = (byte)color;
                byte gray = (byte)(0.2126 * red + 0.7152 * green + 0.0722 * blue);
                table[value][position++] = gray;
                table[value][position++] = gray;
                table[value][position++] = gray;
            }
        }

        return table;
    }
}
