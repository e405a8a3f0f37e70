/// <summary>
/// Binary buffer reader tied to ParameterKind.Header; ResetState reads one 32-bit integer and keeps
/// it as the count.
/// </summary>
[TagAttribute]
internal sealed class HeaderRecord : BinaryBufferReader
{
    private int count;
    public HeaderRecord(byte[] data)
        : base(data)
    {
        SetOwner(ParameterKind.Header);
    }
    public int GetCount()
    {
        return count;
    }
    public void SetCount(int value)
    {
        count = value;
    }
    public override void ResetState()
    {
        SetCount(ReadInt32());
    }
}
