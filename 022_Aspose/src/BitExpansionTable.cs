/// <summary>
/// Builds a table once: for each byte value, eight colors read from its bits, the off color for 0
/// and the on color for 1.
/// </summary>
internal sealed class BitExpansionTable : ContextBase
{
    private static readonly int[][] ExpandedBits;

    static BitExpansionTable()
    {
        int[] colors = new int[] { ColorConstants.GetOffColor(), ColorConstants.GetOnColor() };
        ExpandedBits = new int[256][];
        for (int value = 0; value < ExpandedBits.Length; value++)
        {
            ExpandedBits[value] = new int[8];
            for (int bit = 0; bit < 8; bit++)
            {
                // Bit 0 reads the top bit, so value 128 maps to on followed by seven offs.
                int index = (value >> (7 - bit)) & 1;
                ExpandedBits[value][bit] = colors[index];
            }
        }
    }
}
