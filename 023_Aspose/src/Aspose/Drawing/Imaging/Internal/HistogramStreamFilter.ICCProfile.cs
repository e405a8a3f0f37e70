/*
 * Totals the per-channel change between two positions of a table that stores four channel values
 * for each position.
 */
using Aspose.Drawing.Imaging.Internal;
namespace Aspose.Drawing.Imaging.Internal;
internal sealed class HistogramDeltaAccumulator : PixelDeltaAccumulator
{
    private readonly long[] cumulativeSums;
    public HistogramDeltaAccumulator(long[] sums)
    {
        cumulativeSums = sums;
    }
    public void AccumulateDifferences(int from, int to, long[] totals)
    {
        for (int channel = 0; channel < 4; channel++)
        {
            // An entry's index is channel plus position times four; for example, from=2, to=5 and
            // channel 1 subtract index 9 from index 21.
            long difference = cumulativeSums[channel + (to << 2)] - cumulativeSums[channel + (from << 2)];
            if (difference != 0L)
            {
                totals[channel] += difference;
            }
        }
    }
}
