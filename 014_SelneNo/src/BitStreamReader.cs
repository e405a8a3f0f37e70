/// <summary>
/// Decodes integer codes of several kinds from a BitReader4; every method except TryReadLeb128
/// pulls bits through ReadBits and so advances the same shared reader, while TryReadLeb128 works on
/// a byte array the caller passes in.
/// </summary>
internal sealed class BitStreamReader
{
    private readonly BitReader4 reader;

    public BitStreamReader(BitReader4 a)
    {
        reader = a;
    }

    public uint ReadBits(int a)
    {
        return (uint)reader.ReadBits(a);
    }

    public uint ReadExpGolomb()
    {
        // Counts zero bits up to the first 1, then reads that many more: for 00101, i = 2 and the
        // next bits 01 give 1 + 4 - 1 = 4. Thirty-two or more zeros yield 0xFFFFFFFF.
        int i = 0;
        while (this.ReadBits(1) <= 0)
        {
            ++i;
        }

        if (32 <= i)
        {
            return 0xFFFFFFFF;
        }

        return this.ReadBits(i) + (1U << i) - 1;
    }

    public uint ReadLittleEndian(int a)
    {
        uint num = 0U;
        // The first byte read is the least significant: 0x34 then 0x12 gives 0x1234.
        for (int i = 0; i < a; i++)
        {
            uint v = this.ReadBits(8);
            num += v << (i * 8);
        }

        return num;
    }

    public uint ReadLeb128()
    {
        uint num = 0U;
        // Seven payload bits per byte, low group first, stopping at a byte whose top bit is clear:
        // E5 8E 26 gives 0x65 + (0x0E << 7) + (0x26 << 14) = 624485.
        for (int i = 0; i < 8; i++)
        {
            uint num2 = this.ReadBits(8);
            num |= (num2 & 0x7F) << (i * 7);
            if (0U == (num2 >> 7))
            {
                break;
            }
        }

        return num;
    }

    public int TryReadLeb128(byte[] a, int b, out ulong c, out int g)
    {
        c = 0uL;
        g = 0;
        // Reads at most eight bytes and never more than b; returns 0 with g set to the bytes used,
        // or -1 when no byte with a clear top bit is found (g stays 0) or the value exceeds
        // uint.MaxValue.
        for (int i = 0; i < 8 && i < b; i++)
        {
            byte b2 = (byte)(a[i] & 0x7F);
            c |= (ulong)b2 << (i * 7);
            if ((a[i] >> 7) == 0)
            {
                g = i + 1;
                return c <= uint.MaxValue ? 0 : -1;
            }
        }

        return -1;
    }

    public int ReadSignedBits(int a)
    {
        int num = (int)this.ReadBits(a);
        // Sign-extends an a-bit two's-complement field: with a = 4, bits 1110 are 14, the sign bit
        // 8 is set, so the result is 14 - 16 = -2.
        int num2 = 1 << a - 1;
        if ((num & num2) > 0)
        {
            num -= 2 * num2;
        }

        return num;
    }

    public uint ReadTruncatedBinary(int a)
    {
        // Truncated binary code for a symbols: with a = 5 and i = 3, num = 3; two-bit values 0 to
        // 2 are returned as they are, while 3 reads one more bit b and gives 6 - 3 + b, that is 3
        // or 4.
        int i = IntMath2.GetFloorLog2(a) + 1;
        int num = (1 << i) - a;
        uint num2 = this.ReadBits(i - 1);
        if (num2 < num)
        {
            return num2;
        }

        uint num3 = this.ReadBits(1);
        return (uint)(((long)num2 << 1) - num + (long)num3);
    }
}
