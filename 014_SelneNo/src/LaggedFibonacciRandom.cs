/*
 * Subtractive generator over a 55-entry table: each call subtracts two entries, wraps a negative
 * result into the non-negative 31-bit range, stores it back and advances both indices cyclically.
 */
using global::System;

internal sealed class LaggedFibonacciRandom
{
    private readonly int scale;
    private readonly int[] values;
    private int firstIndex;
    private int secondIndex;

    public int NextBits(int bits)
    {
        // bits may be at most 23.
        if (bits + 8 > 31)
        {
            throw new Exception(StringTable.GetString(1522767008));
        }

        int val = this.values[this.firstIndex] - this.values[this.secondIndex];
        if (val < 0)
        {
            // In unchecked arithmetic this adds 2^31, e.g. -5 becomes 2147483643.
            val += Int32.MinValue;
        }

        this.values[this.firstIndex] = val;

        if (++this.firstIndex == 55)
        {
            this.firstIndex = 0;
        }

        if (++this.secondIndex == 55)
        {
            this.secondIndex = 0;
        }

        // Takes the top bits as a signed value, scales it by scale / 256 and shifts it up by
        // 2^(bits - 1).
        val = (val << 1) >> (32 - bits);
        val *= this.scale;
        val >>= 8;
        val += 1 << (bits - 1);
        return val;
    }
}
