/// <summary>
/// A higher level class which allows bit reading from a low level class.
/// </summary>
internal sealed class BitReader
{
    internal BitSource reader;
    internal int bitBuffer;
    /// <summary>
    /// Index of the next bit to return, counting down from 7; -1 means the buffer is used up and
    /// the next read loads a byte.
    /// </summary>
    internal int mBitPosition = -1;

    public BitReader(BitSource stream)
    {
        reader = stream;
    }

    public int ReadBit()
    {
        if (mBitPosition < 0)
        {
            // After a 0xFF byte only seven bits of the next byte are used, so its top bit is
            // skipped.
            if ((bitBuffer & 0xFF) != 0xFF)
            {
                bitBuffer = reader.ReadByte();
                mBitPosition = 7;
            }
            else
            {
                bitBuffer = reader.ReadByte();
                mBitPosition = 6;
            }
        }

        return (bitBuffer >> mBitPosition--) & 1;
    }

    public bool HasPendingBits()
    {
        if (mBitPosition < 0 && (bitBuffer & 0xFF) == 0xFF)
        {
            bitBuffer = reader.ReadByte();
            mBitPosition = 6;
        }

        // The bits left in the current byte are compared with an alternating 0101 pattern; for
        // example, at position 3 the mask is 0x0F and the expected value 0x55 >> 4 is 0x05, so any
        // other value counts as pending bits.
        if (mBitPosition >= 0 && (bitBuffer & ((1 << (mBitPosition + 1)) - 1)) != (0x55 >> (7 - mBitPosition)))
            return true;

        if (bitBuffer != -1)
        {
            if (bitBuffer == byte.MaxValue && mBitPosition == 0)
            {
                if ((reader.ReadByte() & 0xFF) >= 0x80)
                    return true;
            }
            else if (reader.ReadByte() != -1)
                return true;
        }

        return false;
    }

    internal void Reset()
    {
        bitBuffer = 0;
        mBitPosition = -1;
    }

    /// <summary>
    /// Reads raw bytes past the bit buffer and drops any bits still held in it.
    /// </summary>
    internal void ReadBytes(byte[] buffer, int offset, int count)
    {
        reader.Read(buffer, offset, count);
        bitBuffer = 0;
        mBitPosition = -1;
    }
}
