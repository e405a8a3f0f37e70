/// <summary>
/// Stores a private copy of a byte array and returns a fresh copy on each read.
/// </summary>
internal sealed class BinaryPayload6 : ContextualNode
{
    private readonly byte[] payload;

    public BinaryPayload6(NumberSystemKind kind, byte[] data) : base(false, kind)
    {
        payload = ByteUtil.Copy(data);
    }

    public byte[] GetPayload()
    {
        return ByteUtil.Copy(payload);
    }
}
