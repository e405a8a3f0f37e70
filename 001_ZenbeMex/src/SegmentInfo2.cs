/// <summary>
/// Holds a segment's start, length, depth and enabled flag, all set once by the constructor and
/// read back through getters. The end is not stored but computed as start plus length, so start 4
/// and length 3 give 7.
/// </summary>
internal sealed class SegmentInfo2
{
    private readonly int start;
    private readonly int length;
    private readonly int depth;
    private readonly bool enabled;

    public SegmentInfo2(int start, int length, int depth, bool enabled)
    {
        this.start = start;
        this.length = length;
        this.depth = depth;
        this.enabled = enabled;
    }

    public int GetStart()
    {
        return start;
    }

    public int GetLength()
    {
        return length;
    }

    public int GetDepth()
    {
        return depth;
    }

    public int GetEnd()
    {
        return GetStart() + GetLength();
    }

    public bool IsEnabled()
    {
        return enabled;
    }
}
