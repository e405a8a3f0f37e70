/// <summary>
/// Holds an integer offset and an EntityProperties header, which are set and read through accessor
/// pairs with no checks.
/// </summary>
internal sealed class ObjectHeaderInfo : FontTableBase
{
    private int offset;

    private EntityProperties header;

    public int Offset()
    {
        return offset;
    }

    public void SetOffset(int value)
    {
        offset = value;
    }

    public EntityProperties Header()
    {
        return header;
    }

    public void SetHeader(EntityProperties value)
    {
        header = value;
    }
}
