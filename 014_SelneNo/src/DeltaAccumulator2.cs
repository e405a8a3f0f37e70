/// <summary>
/// Adds the differences between two groups of four values.
/// </summary>
internal sealed class DeltaAccumulator2 : RowDecoderBase
{
    /// <summary>
    /// The values, four per group.
    /// </summary>
    private readonly long[] values;

    /// <summary>
    /// Initializes a new instance of the <see cref="DeltaAccumulator2"/> class.
    /// </summary>
    /// <param name="values">The values, four per group.</param>
    public DeltaAccumulator2(long[] values)
    {
        this.values = values;
    }

    /// <summary>
    /// Adds the difference of group <paramref name="to"/> and group <paramref name="from"/> to the totals.
    /// </summary>
    /// <param name="from">The first group.</param>
    /// <param name="to">The second group.</param>
    /// <param name="totals">The four totals.</param>
    public void AddDelta(int from, int to, long[] totals)
    {
        for (int i = 0; i < 4; i++)
        {
            // Group g occupies values[4g] to values[4g + 3]. With from 1 and to 3, totals[i] gains
            // values[12 + i] - values[4 + i].
            long delta = values[i + (to << 2)] - values[i + (from << 2)];
            // Zero deltas are skipped. The totals would be the same without the test.
            if (delta != 0L)
            {
                totals[i] += delta;
            }
        }
    }
}
