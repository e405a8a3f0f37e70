/// <summary>
/// Builds a 256-entry table that unpacks every possible byte of packed palette indexes. Entry v
/// holds dqri pixels, taken from bit fields of width bddd starting at the top bit and masked with
/// dqrj, and each pixel is stored as red, green, blue, alpha from the ARGB palette. For example,
/// with two-bit fields and mask 3, the byte 0b11010010 yields indexes 3, 1, 0, 2.
/// </summary>
internal sealed class ColorLookupTableBuilder : PaletteBuilderBase
{
    public ColorLookupTableBuilder() { }

    protected override byte[][] __ncbfed95ca1cef6dc6cde6ec3(int[] palette)
    {
        byte[][] table = new byte[256][];

        int entrySize =
            dqrg *
            dqri;

        for (int value = 0; value < 256; value++)
        {
            table[value] = new byte[entrySize];

            int position = 0;

            for (int pixel = 0; pixel < dqri; pixel++)
            {
                int index =
                    (value >> (8 - (pixel + 1) * bddd)) & dqrj;

                int color =
                    palette[index];

                byte alpha = (byte) (color >> 24);
                byte red = (byte) (color >> 16);
                byte green = (byte) (color >> 8);
                byte blue = (byte) color;

                table[value][position++] = red;
                table[value][position++] = green;
                table[value][position++] = blue;
                table[value][position++] = alpha;
            }
        }

        return table;
    }
}
