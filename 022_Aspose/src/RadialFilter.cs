/// <summary>
/// Segment whose value, bounds and reader go to its base, plus a stored count.
/// </summary>
internal sealed class RadialFilter : SegmentBase
{
    private readonly int count;
    public RadialFilter(float value, FloatRectangle bounds, int count, ReaderBase reader)
        : base(value, bounds, reader)
    {
        this.count = count;
    }
}
