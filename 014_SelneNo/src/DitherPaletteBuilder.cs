/// <summary>
/// Builds a 256-row table that expands every possible packed index byte into consecutive red, green
/// and blue bytes from the palette, one triple per pixel packed in the byte.
/// </summary>
internal sealed class DitherPaletteBuilder : PaletteBuilderBase
{
    protected override byte[][] BuildPaletteTable(int[] palette)
    {
        int value, position;
        byte[][] table = new byte[256][];
        int pixel;
        int length = bytesPerColor * pixelsPerByte;
        for (value = 0; value < 256; value++)
        {
            table[value] = new byte[length];
            position = 0;
            for (pixel = 0; pixel < pixelsPerByte; pixel++)
            {
                // Subtraction binds tighter than the shift and & looser than >>, so pixel 0 is the
                // top field: with 2 bits per pixel, 0xB4 yields indices 2, 3, 1, 0.
                int index = value >> 8 - (pixel + 1) * targetBitsPerPixel & indexMask;
                int argb = palette[index];
                byte red = (byte) (argb >> 16);
                byte green = (byte) (argb >> 8);
                byte blue = (byte) argb;
                table[value][position++] = red;
                table[value][position++] = green;
                table[value][position++] = blue;
            }
        }
        return table;
    }
}
