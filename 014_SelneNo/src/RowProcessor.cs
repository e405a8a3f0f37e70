/*
 * Pairs each pixel of a region with the pixel rowDistance rows below, one row per
 * ProcessCurrentRow call. Each pair and its column go to AccumulateChannelDeltas, which updates
 * the shared totals.
 */
using System.Collections.Generic;

using SelneNo;

internal sealed class RowProcessor : RowDecoderBase
{
    private readonly int width;

    private readonly int rowDistance;

    private readonly IList<int> pixels;

    private readonly int[] totals;

    private readonly Rectangle bounds;

    private int currentRow;

    public RowProcessor(int[] totals, Rectangle bounds, IList<int> pixels, int rowDistance)
    {
        this.totals = totals;
        this.pixels = pixels;
        this.rowDistance = rowDistance;
        this.bounds = bounds;
        currentRow = 0;
        width = bounds.Width;
    }

    public void ProcessCurrentRow()
    {
        // Stops once the paired row would fall outside the region: with Height 10 and rowDistance
        // 3, rows 0 to 6 are processed and later calls do nothing.
        if (currentRow + rowDistance >= bounds.Height)
        {
            return;
        }

        int rowStart = currentRow * width;
        int rowWidth = bounds.Width;
        for (int x = 0; x < rowWidth; x++)
        {
            int index = x + rowStart;
            AccumulateChannelDeltas(pixels[index], pixels[index + rowDistance * width], totals, x);
        }

        currentRow++;
    }

    public void AccumulateDifference(int first, int second, int[] result)
    {
        for (int channel = 0; channel < 4; channel++)
        {
            // totals holds four ints per entry, so first 2, second 5 and channel 1 give totals[21]
            // minus totals[9].
            int difference = totals[channel + (second << 2)] - totals[channel + (first << 2)];
            if (difference != 0)
            {
                result[channel] += difference;
            }
        }
    }
}
