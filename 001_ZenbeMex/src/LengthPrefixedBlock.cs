/// <summary>
/// Binary payload that also records a separate length, given at construction and only readable
/// afterwards.
/// </summary>
internal sealed class LengthPrefixedBlock : BinaryPayload
{
    private int length;
    public LengthPrefixedBlock(byte[] header, byte[] data, int offset, int length) : base(header, data, offset)
    {
        this.length = length;
    }
    public int GetLength()
    {
        return length;
    }
}
