using System;
using System.Collections.Generic;

/// <summary>
/// Expands packed bitmap samples by reading, for each source unit, the output values from a table
/// chosen by that unit's first byte.
/// </summary>
internal sealed class StripeDecoder : PackedBitmapReader
{
    private readonly int[][] tables;

    public StripeDecoder(int width, int height, int bitDepth, int[][] tables, ImageRegion region)
        : base(width, height, bitDepth, region)
    {
        this.tables = tables;
    }

    protected override void UnpackSamples(object target, ref int index, IList<byte> source, int offset, int bitOffset, int count)
    {
        int[] output = target as int[];
        int stride = RowFill();
        int bitDepth = GetBitDepth();
        // Sample units are at least one byte wide, so depths below 8 pack several samples into one
        // byte.
        int unitBits = ((bitDepth > 8) ? bitDepth : 8);
        int done = 0;
        while (done < count)
        {
            int start = bitOffset / bitDepth;
            // For example, at depth 2 with a bit offset of 4, two samples remain in the current
            // byte.
            int available = (unitBits - bitOffset) / bitDepth;
            int take = Math.Min(count - done, available);
            int[] table = this.tables[source[offset]];
            int position = start;
            for (int i = 0; i < take; i++)
            {
                output[index++] = table[position++];
                done++;
            }

            bitOffset += take * bitDepth;
            if (bitOffset == unitBits)
            {
                bitOffset = 0;
                // Once a unit is used up, the next unit is found one stride further on, not at the
                // next byte.
                offset += stride;
            }
        }
    }
}
