/*
 * Derives two byte positions from the bit count of a source pair's primary element. It then pads
 * and copies bit buffers into an output array and transforms them between the pair's two elements.
 * Load must run first, because every other member reads the source or the positions it sets.
 */
using System;

internal sealed class BitRangeCalculator
{
    private SourcePair source;
    private int bitCount;
    private int firstByte;
    private int lastByte;

    public BitRangeCalculator()
    {
    }

    public void Load(bool reversed, SourcePair pair)
    {
        source = pair;
        bitCount = source.GetPrimary().GetBitCount();

        // The two formulas swap places when reversed is true, so reversing exchanges FirstByte and
        // LastByte.
        SetFirstByte(ComputeFirstByte(bitCount, reversed));
        SetLastByte(ComputeLastByte(bitCount, reversed));
    }

    public int FirstByte()
    {
        return firstByte;
    }

    private void SetFirstByte(int value)
    {
        firstByte = value;
    }

    public int LastByte()
    {
        return lastByte;
    }

    private void SetLastByte(int value)
    {
        lastByte = value;
    }

    /// <summary>
    /// Not reversed gives the ceiling of bits/8, and reversed gives (bits-1)/8; for 12 bits that is
    /// 2 versus 1, and 0 bits gives 0 because C# truncates -1/8 to 0.
    /// </summary>
    private static int ComputeFirstByte(int bits, bool reversed)
    {
        if (!reversed)
        {
            return (bits + 7) / 8;
        }

        return (bits - 1) / 8;
    }

    private static int ComputeLastByte(int bits, bool reversed)
    {
        if (!reversed)
        {
            return (bits - 1) / 8;
        }

        return (bits + 7) / 8;
    }

    public BitBuffer CreateBuffer(byte[] data, int offset, int count)
    {
        return new BitBuffer(1, data, offset, count);
    }

    public int FillRemainder(BitBuffer buffer, byte[] output, int offset)
    {
        // A buffer with more bytes than LastByte makes padding negative, and Array.Clear throws on
        // a negative length.
        int padding = LastByte() - buffer.GetByteCount();
        Array.Clear(output, offset, padding);
        offset += padding;
        buffer.CopyTo(output, offset);

        return LastByte();
    }

    public BitBuffer Finish(BitBuffer buffer)
    {
        return buffer.Transform(source.GetSecondary(), source.GetPrimary());
    }
}
