/*
 * Folds pairs of values one by one into a single integer state, spilling low bytes into a buffer
 * as the state grows. It then writes what remains of the state as a length-tagged field of 1 to 4
 * bytes. Initialize must run first.
 */
using System;

internal sealed class RangeEncoder2 : Metrics
{
    private int bits;

    private int scale;

    private uint lowerBound;

    private ByteCursor buffer;

    private int position;

    private uint state;

    public RangeEncoder2(int bitCount)
    {
        bits = bitCount;
        scale = 1 << bitCount;
        lowerBound = (uint)(scale * 4);
    }

    public void Initialize(ByteCursor cursor)
    {
        buffer = cursor;
        position = 0;
        state = lowerBound;
    }

    /// <summary>
    /// Stores state minus the lower bound, with its top two bits giving the length. A value below
    /// 64 takes one byte; 2, 3 or 4 bytes get 01, 10 or 11 on top, so 100 becomes two bytes holding
    /// 16484. Returns the total bytes used.
    /// </summary>
    public int WriteVarLength()
    {
        uint num = state - lowerBound;
        if (num < 64)
        {
            buffer[position] = (byte)num;
            return position + 1;
        }
        if (num < 16384)
        {
            ByteConverter2.dvat(buffer.GetData(), buffer.GetOffset() + position, (ushort)(16384 + num));
            return position + 2;
        }
        if (num < 4194304)
        {
            ByteConverter2.WriteUInt24(buffer.GetData(), buffer.GetOffset() + position, 8388608 + num);
            return position + 3;
        }
        if (num < 1073741824)
        {
            ByteConverter2.dvav(buffer.GetData(), buffer.GetOffset() + position, 3221225472u + num);
            return position + 4;
        }
        throw new Exception(ResourceStrings2.GetString(-923580697));
    }

    /// <summary>
    /// With bitCount 4 (scale 16, bound 64), this emits low bytes until the state is below 1024 ×
    /// FirstValue. It then sets state to (state / FirstValue) × 16 + state mod FirstValue +
    /// SecondValue; from 64, with values 4 and 2, that gives 258.
    /// </summary>
    public void EncodeBit(UIntPair pair)
    {
        uint first = pair.FirstValue;
        while ((long)state >= (long)lowerBound / scale * 256L * first)
        {
            int index = position;
            position = index + 1;
            buffer[index] = (byte)state;
            state /= 256u;
        }
        state = (uint)((long)(state / first) * scale + state % first + pair.SecondValue);
    }
}
