/// <summary>
/// Precomputes, for every byte value, the BGRA bytes of all the palette entries packed in it, so a
/// row decodes with one table lookup per input byte. Samples are taken most significant first and
/// masked with SampleMask; at 2 bits per pixel, 0b11010010 yields indices 3, 1, 0 and 2. Each ARGB
/// entry is written as blue, green, red, alpha.
/// </summary>
internal sealed class PaletteTableBuilder2 : IndexedBitmapDecoder
{
    protected override byte[][] BuildColorTable(int[] palette)
    {
        byte[][] table = new byte[256][];
        int entryLength = BytesPerLine * SamplesPerByte;
        for (int value = 0; value < 256; value++)
        {
            table[value] = new byte[entryLength];
            int position = 0;
            for (int sample = 0; sample < SamplesPerByte; sample++)
            {
                int index = (value >> (8 - (sample + 1) * TargetBitsPerPixel)) & SampleMask;
                int argb = palette[index];
                byte alpha = (byte)(argb >> 24);
                byte red = (byte)(argb >> 16);
                byte green = (byte)(argb >> 8);
                byte blue = (byte)argb;
                table[value][position++] = blue;
                table[value][position++] = green;
                table[value][position++] = red;
                table[value][position++] = alpha;
            }
        }

        return table;
    }
}
