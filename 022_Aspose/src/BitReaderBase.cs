/// <summary>
/// Holds buffered bits that are consumed from the low end. SkipBits shifts the buffer right and
/// lowers the count, PeekBits reads low bits without consuming them, and AlignToByte drops bits
/// until the count is a multiple of eight.
/// </summary>
internal abstract class BitReaderBase
{
    protected int bitCount;

    protected int byteCount;

    protected uint bitBuffer;

    protected BitReaderBase()
    {
    }

    public int GetBitCount()
    {
        return this.bitCount;
    }

    public void SkipBits(int count)
    {
        this.bitBuffer = this.bitBuffer >> (count & 31);
        this.bitCount = this.bitCount - count;
    }

    public void AlignToByte()
    {
        // With 13 bits buffered, 13 & -8 is 8, so 5 bits are skipped.
        int extraBits = this.bitCount - (this.bitCount & -8);
        this.SkipBits(extraBits);
    }

    public int PeekBits(int count)
    {
        return (int)((long)this.bitBuffer & (1 << (count & 31)) - 1);
    }

    protected void ResetState()
    {
        this.bitCount = 0;
        this.byteCount = 0;
        this.bitBuffer = 0;
    }
}
