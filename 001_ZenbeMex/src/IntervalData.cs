/// <summary>
/// Immutable start, count and ranges triple. The array reference is stored and returned as is, so
/// its contents can still be changed through it.
/// </summary>
internal sealed class IntervalData
{
    private readonly int start;
    private readonly int count;
    private readonly int[] ranges;
    public IntervalData(int start, int count, int[] ranges)
    {
        this.start = start;
        this.count = count;
        this.ranges = ranges;
    }
    public int GetStart()
    {
        return start;
    }
    public int GetCount()
    {
        return count;
    }
    public int[] GetRanges()
    {
        return ranges;
    }
}
