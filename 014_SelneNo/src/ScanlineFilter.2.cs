/// <summary>
/// Compares each sample in a row with the sample rowDistance rows below it, treating samples as
/// row-major with bounds.Width per row. Each ProcessNextRow call passes both samples and the column
/// to ColorDeltaHelper.AccumulateDelta, then moves to the next row. It does nothing once the lower
/// row would reach bounds.Height. The three-argument AccumulateDelta adds, for each of four
/// channels, the accumulator value at toIndex minus the value at fromIndex into totals, reading
/// four ints per index.
/// </summary>
internal sealed class ScanlineFilter : ColorDeltaHelper
{
    private readonly int width;

    private readonly int rowDistance;

    private readonly System.Collections.Generic.IList<int> samples;

    private readonly int[] accumulator;

    private readonly SelneNo.Rectangle bounds;

    private int currentRow;

    public ScanlineFilter(int[] accumulator, SelneNo.Rectangle bounds, System.Collections.Generic.IList<int> samples, int rowDistance)
    {
        this.accumulator = accumulator;
        this.samples = samples;
        this.rowDistance = rowDistance;
        this.bounds = bounds;
        currentRow = 0;
        width = bounds.Width;
    }

    public void ProcessNextRow()
    {
        if (currentRow + rowDistance >= bounds.Height)
        {
            return;
        }

        int rowStart = currentRow * width;
        int rowWidth = bounds.Width;
        for (int column = 0; column < rowWidth; column++)
        {
            int sampleIndex = column + rowStart;
            ColorDeltaHelper.AccumulateDelta(samples[sampleIndex], samples[sampleIndex + (rowDistance * width)], accumulator, column);
        }

        currentRow++;
    }

    public void AccumulateDelta(int fromIndex, int toIndex, int[] totals)
    {
        for (int channel = 0; channel < 4; channel++)
        {
            int delta = accumulator[channel + (toIndex << 2)] - accumulator[channel + (fromIndex << 2)];
            if (delta != 0)
            {
                totals[channel] += delta;
            }
        }
    }
}
