/// <summary>
/// Wraps a byte array as a binary typed value and carries one acx context that callers may read or
/// replace.
/// </summary>
internal sealed class BinaryResourceBlock : TypedValueBase
{
    private acx context;

    public BinaryResourceBlock(byte[] data, acx blockContext) : base(data, ValueKind2.Binary)
    {
        SetContext(blockContext);
    }

    public acx GetContext()
    {
        return context;
    }

    public void SetContext(acx value)
    {
        context = value;
    }
}
