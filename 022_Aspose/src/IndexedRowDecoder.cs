using System;
using System.Collections.Generic;
using Aspose.PSD;

/// <summary>
/// Expands packed pixels of a few bits each into int values through per-byte lookup tables, where
/// lookupTables[b][k] is the value of the k-th pixel packed in byte b.
/// </summary>
internal sealed class IndexedRowDecoder : PackedBitReader
{
    private readonly int[][] lookupTables;

    public IndexedRowDecoder(int width, int height, int bitsPerPixel, int[][] lookupTables, Rectangle bounds)
        : base(width, height, bitsPerPixel, bounds)
    {
        this.lookupTables = lookupTables;
    }

    protected override void EmitRun(object target, ref int position, IList<byte> source, int sourceIndex, int bitOffset, int count)
    {
        int[] output = (int[])target;
        // The distance between consecutive source bytes comes from ReadPosition.
        int step = this.ReadPosition();
        int done = 0;
        while (done < count)
        {
            // Trace with 2 bits per pixel, bitOffset 4 and count 5. The first pass starts at pixel
            // 2, takes 2 values and reaches bit 8. It then moves to the next source byte and takes
            // the remaining 3 values from pixel 0, ending at bitOffset 6.
            int firstIndex = bitOffset / this.GetBitsPerPixel();
            int available = (8 - bitOffset) / this.GetBitsPerPixel();
            int chunk = Math.Min(count - done, available);
            int[] values = this.lookupTables[source[sourceIndex]];
            int valueIndex = firstIndex;
            for (int i = 0; i < chunk; i++)
            {
                output[position++] = values[valueIndex++];
            }

            done += chunk;
            bitOffset += chunk * this.GetBitsPerPixel();
            if (bitOffset == 8)
            {
                bitOffset = 0;
                sourceIndex += step;
            }
        }
    }
}
