/// <summary>
/// Field-only state for positions, headers and segments; the constructor leaves every field at its
/// default.
/// </summary>
internal sealed class SegmentState
{
    private long start;
    private long end;
    private long position;
    private int count;
    private PackedHeaderData[] headers;
    private int headerCount;
    private int currentIndex;
    private SegmentInfo[] segments;
    public SegmentState()
    {
    }
}
