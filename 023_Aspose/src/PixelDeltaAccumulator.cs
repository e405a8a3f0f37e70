using System.Collections.Generic;

/// <summary>
/// Adds the channel differences between two packed pixels into a running sum list, using four
/// consecutive slots per pixel index.
/// </summary>
internal class PixelDeltaAccumulator
{
    public PixelDeltaAccumulator()
    {
    }

    protected static void AccumulateArgbDelta(int previous, int current, IList<int> sums, int index)
    {
        if (current != previous)
        {
            // Slots 4*index through 4*index+3 take the differences of bits 24-31, 16-23, 8-15 and
            // 0-7. Previous 0xFF102030 and current 0xFF152010 at index 2 add 0, 5, 0 and -32 to
            // slots 8..11.
            sums[index << 2] += (current >> 24 & 255) - (previous >> 24 & 255);
            sums[1 + (index << 2)] += (current >> 16 & 255) - (previous >> 16 & 255);
            sums[2 + (index << 2)] += (current >> 8 & 255) - (previous >> 8 & 255);
            sums[3 + (index << 2)] += (current & 255) - (previous & 255);
        }
    }

    protected static void AccumulateWideDelta(long previous, long current, IList<long> sums, int index)
    {
        if (current != previous)
        {
            // Uses the same layout with four 16-bit fields; masking after each shift keeps every
            // field non-negative even when the long is negative.
            sums[index << 2] += (current >> 48 & 65535L) - (previous >> 48 & 65535L);
            sums[1 + (index << 2)] += (current >> 32 & 65535L) - (previous >> 32 & 65535L);
            sums[2 + (index << 2)] += (current >> 16 & 65535L) - (previous >> 16 & 65535L);
            sums[3 + (index << 2)] += (current & 65535L) - (previous & 65535L);
        }
    }
}
