/*
 * Turns a 16.16 fixed-point coordinate into a whole part y and two complementary weights, 255 - f
 * and f, from the fraction's top byte f, and passes them with y - 1 and x to d().YU2iFd.
 * EncodeDirectBits does one column and scales both weights by scale through
 * FixedPoint.MulShiftRight6. EncodeDirectRun repeats without scaling for each column up to end.
 * Both advance the coordinate by step and return it.
 */
using System;

internal sealed class RangeEncoder : RangeCoderBase
{
    public RangeEncoder()
    {
    }

    public override int EncodeDirectBits(int x, int value, int step, int scale)
    {
        Span<short> counts = stackalloc short[3];
        Span<byte> levels = stackalloc byte[2];
        counts[0] = 1;
        counts[2] = 0;
        // Adds 0x8000, one half, before splitting: 2.5 as 0x28000 becomes 0x30000, so y is 3, the
        // fraction byte is 0 and the weights are 255 and 0; the half is taken off again on return.
        value += 32768;
        int y = value >> 16;
        byte fraction = (byte)(value >> 8);
        levels[0] = (byte)FixedPoint.MulShiftRight6(255 - fraction, scale);
        levels[1] = (byte)FixedPoint.MulShiftRight6(fraction, scale);
        counts[1] = 1;
        d().YU2iFd(y - 1, x, levels, counts);
        value += step;
        return value - 32768;
    }

    public override int EncodeDirectRun(int x, int end, int value, int step)
    {
        Span<short> counts = stackalloc short[3];
        Span<byte> levels = stackalloc byte[2];
        counts[0] = 1;
        counts[2] = 0;
        value += 32768;
        int y;
        byte fraction;
        // A do-while, so at least one column is emitted even when x already equals end.
        do
        {
            y = value >> 16;
            fraction = (byte)(value >> 8);
            levels[0] = (byte)(255 - fraction);
            levels[1] = fraction;
            counts[1] = 1;
            d().YU2iFd(y - 1, x, levels, counts);
            value += step;
            int next = x + 1;
            x = next;
        }
        while (x < end);
        return value - 32768;
    }
}
