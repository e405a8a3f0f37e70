/*
 * Reads bits one at a time from a byte array, either from each byte's most significant bit down or
 * from its least significant bit up. After construction or a Position change, bitIndex sits just
 * outside 0..7, so the next read loads the byte at position and moves position past it.
 */
using System;

internal sealed class BitReader3
{
    private byte[] buffer;
    private int position;
    private bool lsbFirst;
    private int currentByte;
    private int bitIndex;

    public BitReader3(byte[] buff, bool leastSignificantFirst) : base()
    {
        buffer = buff;
        lsbFirst = leastSignificantFirst;
        bitIndex = leastSignificantFirst ? 7 : 0;
    }

    public BitReader3(byte[] buff) : this(buff, false)
    {
    }

    public int Position
    {
        get
        {
            return position;
        }

        set
        {
            if (value < 0)
            {
                throw new ArgumentException(StringTable.DecodeString(2109485493));
            }

            if (value > buffer.Length)
            {
                throw new ArgumentException(StringTable.DecodeString(2109485326));
            }

            position = value;
            bitIndex = lsbFirst ? 7 : 0;
        }
    }

    public bool ReadBit()
    {
        if (!lsbFirst)
        {
            return ReadBitMsbFirst();
        }

        return ReadBitLsbFirst();
    }

    /// <summary>
    /// The first bit read becomes the highest bit of the result. Example: reading MSB-first over
    /// byte 0xA0, ReadBits(3) reads 1, 0, 1 and returns 5. A count of zero or less returns 0.
    /// </summary>
    public int ReadBits(int count)
    {
        int ret = 0;
        for (int i = count - 1; i >= 0; i--)
        {
            ret <<= 1;
            if (ReadBit())
            {
                ret |= 1;
            }
        }

        return ret;
    }

    private bool ReadBitMsbFirst()
    {
        bitIndex--;
        if (bitIndex < 0)
        {
            // Reading past the last byte throws IndexOutOfRangeException.
            currentByte = buffer[position];
            position++;
            bitIndex = 7;
        }

        byte msk = (byte) (1 << bitIndex);
        return (currentByte & msk) == msk;
    }

    private bool ReadBitLsbFirst()
    {
        bitIndex++;
        if (bitIndex > 7)
        {
            currentByte = buffer[position];
            position++;
            bitIndex = 0;
        }

        byte msk = (byte) (1 << bitIndex);
        return (currentByte & msk) == msk;
    }
}
