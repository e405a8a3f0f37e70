/*
 * Reads single bits most-significant first from a byte stream, which needs to support seeking
 * because reads step back.
 */
using System.IO;

internal sealed class BitStreamReader2
{
    private readonly Stream stream;
    private int bitIndex = 7;

    public BitStreamReader2(Stream input)
    {
        stream = input;
    }

    public short ReadByteValue()
    {
        return (short) (stream.ReadByte() & 255);
    }

    public void ReadBytes(short[] buffer)
    {
        for (int index = 0; index < buffer.Length; ++index)
            buffer[index] = (short) (stream.ReadByte() & 255);
    }

    /// <summary>
    /// Each call re-reads the current byte and then seeks back one byte unless its last bit was
    /// just taken, so the position advances only after the eighth bit; byte 10100000 gives 1, 0, 1,
    /// then zeros.
    /// </summary>
    public int ReadBit()
    {
        short value = this.ReadByteValue();
        short mask = (short) (1 << this.bitIndex);
        int bit = (value & mask) >> this.bitIndex;
        --this.bitIndex;
        if (this.bitIndex == -1)
        {
            this.bitIndex = 7;
            return bit;
        }
        this.SkipBytes(-1);
        return bit;
    }

    public int ReadBits(long count)
    {
        int result = 0;
        // Bits are shifted in high-first, so reading 1, 0, 1 yields 5.
        for (int index = 0; index < count; ++index)
            result = result << 1 | this.ReadBit();
        return result;
    }

    public void SkipBytes(int count)
    {
        stream.Position += count;
    }

    public void AlignToByte()
    {
        // At bitIndex 7 the reader is already on a byte boundary; otherwise the remaining bitIndex
        // + 1 bits are consumed, which moves to the next byte.
        if (this.bitIndex == 7)
            return;
        this.ReadBits((long) (this.bitIndex + 1));
    }

    public bool IsAtEnd()
    {
        return stream.Position == stream.Length;
    }
}
