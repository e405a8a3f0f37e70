/// <summary>
/// Keeps pending bits in a buffer with the next bit lowest. PeekBits reads the low bits without
/// removing them, and Consume shifts them out and lowers the count.
/// </summary>
internal abstract class BitReaderBase
{
    protected int bitCount;

    protected int byteOffset;

    protected uint bitBuffer;

    public int GetBitCount()
    {
        return bitCount;
    }

    public void Consume(int count)
    {
        bitBuffer >>= count;
        bitCount -= count;
    }

    public void AlignToByte()
    {
        // Drops bitCount mod 8 bits. For example, with 13 bits, 13 & -8 is 8, so 5 bits are
        // consumed and 8 remain.
        int remainder = bitCount - (bitCount & (-8));
        Consume(remainder);
    }

    public int PeekBits(int count)
    {
        return (int)(bitBuffer & ((1 << count) - 1));
    }

    protected void Reset()
    {
        bitCount = 0;
        byteOffset = 0;
        bitBuffer = 0u;
    }
}
