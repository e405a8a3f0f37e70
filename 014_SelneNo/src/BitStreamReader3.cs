/// <summary>
/// Wraps a BitStreamReader and builds integer decoders on top of its ReadBits, each reading from
/// the stream's current bit position. The decoders are Exp-Golomb, little-endian bytes, 7-bit
/// variable-length groups, n-bit two's complement and truncated binary. TryReadLeb128 is the
/// exception: it decodes from a byte array instead of the stream. Checked arithmetic turns an
/// overflow into an exception rather than a wrapped value.
/// </summary>
internal sealed class BitStreamReader3
{
    private readonly BitStreamReader reader;

    public BitStreamReader3(BitStreamReader context)
    {
        this.reader = context;
    }

    public uint ReadBits(int amount)
    {
        return checked((uint)this.reader.ReadBits(amount));
    }

    public uint ReadExpGolomb()
    {
        int leadingZeros = 0;

        // Each 0 bit before the first 1 adds one to n, and the value is the next n bits plus 2^n -
        // 1; for bits 00101, n is 2, the bits read are 01, and the result is 1 + 4 - 1 = 4.
        while (ReadBits(1) == 0)
        {
            leadingZeros = checked(leadingZeros + 1);
        }

        if (leadingZeros >= 32)
        {
            // uint.MaxValue is returned as a marker because a count of 32 or more cannot be
            // decoded into a uint.
            return uint.MaxValue;
        }

        return checked(ReadBits(leadingZeros) + (1u << leadingZeros) - 1);
    }

    public uint ReadLittleEndian(int byteCount)
    {
        uint value = 0;
        for (int i = 0; i < byteCount; ++i)
        {
            uint b = ReadBits(8);
            // Byte i is shifted by 8*i, so the bytes 0x34 then 0x12 give 0x1234.
            value = checked(value + (b << (checked(i * 8))));
        }
        return value;
    }

    public uint ReadVarUInt()
    {
        uint value = 0;
        for (int i = 0; i < 8; ++i)
        {
            uint b = ReadBits(8);
            // The low seven bits of each byte are stacked lowest group first, and a clear top bit
            // ends the value; 0xAC then 0x02 gives 44 + 2*128 = 300.
            value |= (b & 0x7F) << (checked(i * 7));
            if ((b >> 7) == 0)
            {
                break;
            }
        }
        return value;
    }

    public int TryReadLeb128(byte[] data, int dataLength, out ulong value, out int length)
    {
        value = 0;
        length = 0;

        // Returns 0 with length set at the first byte whose top bit is clear, if the value fits in
        // a uint; otherwise it returns -1.
        for (int i = 0; i < 8 && i < dataLength; i = checked(i + 1))
        {
            byte next = checked((byte)(data[i] & 0x7F));
            value = value | (ulong)(next) << (checked(i * 7));

            if ((data[i] >> 7) != 0)
            {
                continue;
            }

            // found 'stop' bit
            length = checked(i + 1);

            if (value > uint.MaxValue)
            {
                return -1;
            }

            return 0;
        }

        return -1;
    }

    public int ReadSigned(int bits)
    {
        int value = checked((int)ReadBits(bits));
        int sign = 1 << (checked(bits - 1));
        if ((value & sign) > 0)
        {
            // Subtracting twice the sign bit sign-extends; with 4 bits, raw 14 has sign 8, giving
            // 14 - 16 = -2.
            value = checked(value - 2 * sign);
        }
        return value;
    }

    public uint ReadTruncated(int max)
    {
        int l = checked(BitMath.FloorLog2(max) + 1);
        int m = checked((1 << l) - max);
        uint v = ReadBits(checked(l - 1));
        // For max 5, l is 3 and m is 3, so two bits are read; v of 0 to 2 is returned as is, and v
        // of 3 reads one more bit, giving 3 or 4.
        if (v < m)
        {
            return v;
        }
        uint extraBit = ReadBits(1);
        return checked((uint)(
            ((v << 1) - m + extraBit)));
    }
}
