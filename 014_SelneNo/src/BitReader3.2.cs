/// <summary>
/// Abstract bit cache: bitBuffer holds bits consumed from the low end. PeekBits masks the lowest
/// ones, Consume shifts them out and lowers bitCount, and Reset zeroes all state.
/// </summary>
abstract class BitReader3
{
    /// <summary>
    /// num valid bits in bitBuffer
    /// </summary>
    protected int bitCount;
    protected int bitOffset;
    /// <summary>
    /// the cached bits
    /// </summary>
    protected uint bitBuffer;

    protected BitReader3()
    {
    }

    public int GetBitCount()
    {
        return this.bitCount;
    }

    public void Consume(int bits)
    {
        this.bitBuffer >>= bits;
        this.bitCount -= bits;
    }

    public void AlignToByte()
    {
        // Rounds bitCount down to a multiple of 8 and drops the rest, so 13 cached bits drop 5.
        int bits = this.bitCount - (this.bitCount & ~(8 - 1));
        this.Consume(bits);
    }

    public int PeekBits(int bits)
    {
        return (int)((ulong)this.bitBuffer & (uint)(1 << bits) - 1);
    }

    protected void Reset()
    {
        this.bitCount = 0;
        this.bitOffset = 0;
        this.bitBuffer = 0;
    }
}
