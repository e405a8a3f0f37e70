/// <summary>
/// Precomputes a 256-entry table that expands one packed byte of palette indices into BGRA bytes
/// for each pixel the byte holds. Indices come from the most significant bits first: with
/// bitsPerPixel 2, byte 228 (11100100) yields indices 3, 2, 1, 0. Each palette int is split into
/// alpha, red, green and blue, working down from its high byte.
/// </summary>
internal sealed class ArgbPaletteBuilder : PaletteBuilderBase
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
                byte alpha = (byte)(color >> 24);
                byte red = (byte)(color >> 16);
                byte green = (byte)(color >> 8);
                byte blue = (byte)color;
                table[value][position++] = blue;
                table[value][position++] = green;
                table[value][position++] = red;
                table[value][position++] = alpha;
            }
        }

        return table;
    }
}
