/// <summary>
/// Pairs an integer index with a 64-bit offset; both are set only by the constructor through
/// private setters and can afterwards only be read.
/// </summary>
internal sealed class BigEndianDescriptor : ProfileBindingBase
{
    private int index;
    private long offset;

    public BigEndianDescriptor(int index, long offset)
    {
        SetIndex(index);
        SetOffset(offset);
    }

    public int GetIndex()
    {
        return index;
    }

    private void SetIndex(int value)
    {
        index = value;
    }

    public long GetOffset()
    {
        return offset;
    }

    private void SetOffset(long value)
    {
        offset = value;
    }
}
