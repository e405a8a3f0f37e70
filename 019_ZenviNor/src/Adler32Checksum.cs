/*
 * Computes a 32-bit checksum over a byte range of the array given at construction, using
 * Adler-32's modulus 65521 and its 5552-byte block limit. ComputeChecksum seeds both running sums
 * from a multiply-add step on the seed plus the length. It then feeds the bytes through AddPair
 * and AddByte, which update the shared sumLow and sumHigh fields. Within each group the bytes go
 * in a fixed non-sequential order, so the result differs from plain Adler-32.
 */
using System;

internal sealed class Adler32Checksum
{
    private readonly byte[] data;

    private uint sumLow;

    private uint sumHigh;

    public Adler32Checksum(byte[] a)
    {
        this.data = a;
    }

    public uint ComputeChecksum(ulong a, uint b, uint c)
    {
        // The ulong arithmetic wraps. Its low 16 bits start sumLow and bits 16 to 31 start
        // sumHigh. When c is 0 the loop is skipped and these sums are returned unreduced.
        a = (a + (ulong)c) * 214013UL + 2531011UL;
        this.sumLow = (uint)(a & 65535UL);
        this.sumHigh = (uint)((a >> 16) & 65535UL);
        uint num = b;
        while (c != 0U)
        {
            // Blocks of at most 5552 bytes keep both uint sums from overflowing before the modulo
            // at the block's end. Example: c = 10 gives one group of 8, fed as pairs at offsets 6,
            // 4, 2 and 0, then a remainder of 2 fed by one AddPair.
            uint num2 = Math.Min(5552U, c);
            c -= num2;
            uint num3 = num2 >> 3;
            while (num3-- > 0U)
            {
                this.AddPair(num + 6U);
                this.AddPair(num + 4U);
                this.AddPair(num + 2U);
                this.AddPair(num);
                num += 8U;
            }
            uint num4 = num2 & 7U;
            if (num4 > 0U)
            {
                switch (num4)
                {
                case 1U:
                    this.AddByte(num);
                    break;
                case 2U:
                    this.AddPair(num);
                    break;
                case 3U:
                    this.AddPair(num);
                    this.AddByte(num + 2U);
                    break;
                case 4U:
                    this.AddPair(num + 2U);
                    this.AddPair(num);
                    break;
                case 5U:
                    this.AddPair(num + 2U);
                    this.AddPair(num);
                    this.AddByte(num + 4U);
                    break;
                case 6U:
                    this.AddPair(num + 2U);
                    this.AddPair(num);
                    this.AddPair(num + 4U);
                    break;
                case 7U:
                    this.AddPair(num + 2U);
                    this.AddPair(num);
                    this.AddPair(num + 4U);
                    this.AddByte(num + 6U);
                    break;
                }
                num += num4;
            }
            this.sumLow %= 65521U;
            this.sumHigh %= 65521U;
        }
        return (this.sumHigh << 16) | (this.sumLow & 65535U);
    }

    private void AddByte(uint a)
    {
        this.sumLow += (uint)this.data[(int)a];
        this.sumHigh += this.sumLow;
    }

    private void AddPair(uint a)
    {
        this.AddByte(a);
        this.AddByte(a + 1U);
    }
}
