/// <summary>
/// Expands packed one-bit pixel data into 32-bit ARGB integers. The static constructor builds a
/// 256-entry table that maps each byte value to eight colors: a 0 bit takes GetWhiteArgb and a 1
/// bit takes GetBlackArgb. WriteIntBlock then copies table rows into the pixel array in sequence,
/// starting from a bit offset.
/// </summary>
[TagAttribute]
internal sealed class BitExpander : IIntBlockWriter
{
    private static readonly int[][] BitLookup;

    static BitExpander()
    {
        int[] palette = new int[]
        {
            ColorConversion4.GetWhiteArgb(),
            ColorConversion4.GetBlackArgb()
        };
        BitExpander.BitLookup = new int[256][];
        for (int i = 0; i < BitExpander.BitLookup.Length; i++)
        {
            BitExpander.BitLookup[i] = new int[8];
            for (int j = 0; j < 8; j++)
            {
                // Operator precedence makes this (i >> (7 - j)) & 1, so j = 0 reads the most
                // significant bit. For byte 0x80, entry 0 gets the bit-1 color and entries 1 to 7
                // get the bit-0 color.
                int bit = i >> 7 - j & 1;
                BitExpander.BitLookup[i][j] = palette[bit];
            }
        }
    }

    public void WriteIntBlock(int startX, int[] pixels, int rowIndex, int count, byte[] data, int dataIndex, int bitOffset)
    {
        while (count > 0)
        {
            // end is the exclusive bit index inside the current byte. With bitOffset 5 and count
            // 10, end = min(3, 10) + 5 = 8, so three pixels come from this byte and the remaining
            // seven come from the following bytes, which start at bit 0.
            int end = System.Math.Min(8 - bitOffset, count) + bitOffset;
            int[] expanded = BitExpander.BitLookup[(int)data[dataIndex]];
            for (int i = bitOffset; i < end; i++)
            {
                pixels[rowIndex++] = expanded[i];
            }
            int written = end - bitOffset;
            bitOffset = 0;
            count -= written;
            // The byte index moves on only when bit 7 was consumed, so a run that ends mid-byte
            // leaves dataIndex pointing at the partly used byte.
            if (end % 8 == 0)
            {
                dataIndex++;
            }
        }
    }
}
