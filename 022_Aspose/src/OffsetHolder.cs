/// <summary>
/// A mutable holder for one int offset, which reads 0 until SetOffset runs.
/// </summary>
internal sealed class OffsetHolder
{
    private int offset;

    public OffsetHolder()
    {
    }


    public int GetOffset()
    {
        return offset;
    }


    public void SetOffset(int value)
    {
        offset = value;
    }
}
