/// <summary>
/// Holds three integers and serializes them as a 13-byte big-endian record: a constant 4-byte tag,
/// then the first and second values as 32-bit unsigned words, so negatives are reinterpreted, then
/// the third truncated to its low byte.
/// </summary>
internal sealed class MetadataRecord4 : Chunk
{
    private int firstValue;
    private int secondValue;
    private int thirdValue;

    public int GetFirstValue()
    {
        return firstValue;
    }

    public void SetFirstValue(int value)
    {
        firstValue = value;
    }

    public int GetSecondValue()
    {
        return secondValue;
    }

    public void SetSecondValue(int value)
    {
        secondValue = value;
    }

    public int GetThirdValue()
    {
        return thirdValue;
    }

    public void SetThirdValue(int value)
    {
        thirdValue = value;
    }

    protected override byte[] GetBytes()
    {
        byte[] bytes = new byte[13];
        BigEndianConverter.WriteUInt32BigEndian(1883789683u, bytes, 0);
        BigEndianConverter.WriteUInt32BigEndian((uint)firstValue, bytes, 4);
        BigEndianConverter.WriteUInt32BigEndian((uint)secondValue, bytes, 8);
        bytes[12] = (byte)thirdValue;
        return bytes;
    }
}
