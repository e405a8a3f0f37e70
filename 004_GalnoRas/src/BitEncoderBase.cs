/// <summary>
/// Keeps a byte under assembly and the index of its next bit. NextBitMask counts from the high bit
/// when the constructor flag is true and from the low bit otherwise.
/// </summary>
internal abstract class BitEncoderBase
{
    protected readonly bool isEncoding;
    protected byte currentByte;
    protected int bitIndex;

    protected BitEncoderBase(bool a)
    {
        this.isEncoding = a;
        this.Reset();
    }

    protected void Reset()
    {
        this.currentByte = 0;
        this.bitIndex = 0;
    }

    /// <summary>
    /// Bit index 2 gives 32 when the flag is true and 4 when it is false. The index itself is not
    /// advanced here.
    /// </summary>
    protected byte NextBitMask()
    {
        byte result;
        if (!this.isEncoding) {
            result = (byte)(1 << this.bitIndex);
        } else {
            result = (byte)(128 >> this.bitIndex);
        }
        return result;
    }
}
