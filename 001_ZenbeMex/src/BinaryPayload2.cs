/// <summary>
/// Holds a byte payload and passes it through ByteUtil.bxfv both when it is stored and on each
/// read.
/// </summary>
internal sealed class BinaryPayload2 : ContextualNode
{
    private readonly byte[] payload;

    public BinaryPayload2(NumberSystemKind kind, byte[] input)
        : base(true, kind)
    {
        payload = ByteUtil.bxfv(input);
    }

    public byte[] GetPayload()
    {
        return ByteUtil.bxfv(payload);
    }
}
