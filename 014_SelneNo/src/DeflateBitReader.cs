/*
 * Reads a big-endian bit stream from a byte buffer that is refilled from a StreamContainer. A 255
 * byte followed by a byte with its high bit set, or a 255 at the end of the data, stops bit
 * filling. Any other 255 byte advances the bit count by 7 instead of 8, so the next byte overlaps
 * its lowest bit. FillBits keeps at least 24 bits buffered when it can, and markerPosition marks
 * the next 255 byte for the fast path.
 */
using SelneNo;
using SelneNo.CoreExceptions;

internal sealed class DeflateBitReader : BitReaderBase
{
    private readonly StreamContainer stream;

    private IBlockCoder[] decoders;

    private byte[] buffer;

    private int position;

    private int length;

    private uint bitBuffer;

    private int bitCount;

    private int markerPosition;

    public DeflateBitReader(StreamContainer stream)
    {
        this.stream = stream;
        buffer = new byte[40000];
        position = 0;
        length = 0;
    }

    public void SetRowDecoders(IBlockCoder[] images)
    {
        decoders = images;
    }

    public void WriteRow(int a, byte[] b, int c, int d, int e)
    {
    }

    public void DecodeRow(int t, byte[] p, int bytesPerRow, int offset, int h)
    {
        decoders[t].DecodeBlock(p, bytesPerRow, offset, h);
    }

    public void CheckEnd()
    {
        // Passes only when the byte at the read position is 255, checked again after reading one
        // bit, and no set bits remain buffered; otherwise it throws.
        if (buffer[position] != 255)
        {
            ReadBit();
            if (buffer[position] != 255)
            {
                throw new FrameworkException("[77A511FD-005E-42C1-9BD2-45F8F07F0863]");
            }
        }
        if (bitBuffer != 0)
        {
            throw new FrameworkException("[77A511FD-005E-42C1-9BD2-45F8F07F0863]");
        }
    }

    public int GetBitsAvailable()
	{
		// The result counts bytes, from the first byte that still holds unread bits to the end of
		// the loaded data, not bits.
		int num = GetConsumedPosition();
		return length - num;
	}

    public int ReadBits(int t)
    {
        if (bitCount < t)
        {
            FillBits();
            if (bitCount < t)
            {
                throw new FrameworkException("[2F61BBF1-3CA0-423D-8281-E6A9F5823D33]");
            }
        }
        // Takes the top t bits: with t = 3 and a buffer starting 101, the result is 5.
        uint result = bitBuffer >> 32 - t;
        SkipBits(t);
        return (int)result;
    }

    public bool ReadBit()
    {
        if (bitCount <= 0)
        {
            FillBits();
        }
        bool flag = (bitBuffer & 18446744071562067968u) != 0;
        SkipBits(1);
        return flag;
    }

    public int PeekByte()
    {
        if (bitCount < 8)
        {
            FillBits();
        }
        return (int)(bitBuffer >> 24);
    }

    /// <summary>
    /// Counts the zero bits before the first one bit and consumes them together with that one: bits
    /// 0001 give 3 and use 4 bits. After 16 zeros it skips 15 and counts the rest with ReadBit.
    /// </summary>
    public int ReadHuffmanCode()
    {
        int num = CountLeadingZeros();
        if (num >= 0)
        {
            SkipBits(num + 1);
            return num;
        }
        SkipBits(15);
        int num2;
        for (num2 = 15; !ReadBit(); num2++)
        {
        }
        return num2;
    }

    public int ReadWideBits(int t)
    {
        if (t <= 24)
        {
            return ReadBits(t);
        }
        return (ReadBits(t - 24) << 24) + ReadBits(24);
    }

    public void SkipBits(int t)
    {
        bitCount -= t;
        bitBuffer <<= t;
    }

    private void CompactBuffer()
    {
        int num = length - position;
        // Only when at most 64 unread bytes remain are they moved to the front and the rest of the
        // buffer refilled; markerPosition shifts with them.
        if (num <= 64)
        {
            for (int i = 0; i < num; i++)
            {
                buffer[i] = buffer[position + i];
            }
            length -= position;
            markerPosition -= position;
            position = 0;
            int num2 = stream.Read(buffer, length, buffer.Length - num);
            length += num2;
        }
    }

    private void FillBits()
    {
        if (!FillFast())
        {
            CompactBuffer();
            do
            {
                if (position >= length)
                {
                    if (bitCount <= 0)
                    {
                        throw new FrameworkException("[2F61BBF1-3CA0-423D-8281-E6A9F5823D33]");
                    }
                    return;
                }
                uint num = buffer[position];
                // A marker ends filling without being consumed; the exception comes only when no
                // bits are buffered at all.
                if (num == 255 && (position == length - 1 || (buffer[position + 1] & 0x80u) != 0u))
                {
                    if (bitCount <= 0)
                    {
                        throw new FrameworkException("[2F61BBF1-3CA0-423D-8281-E6A9F5823D33]");
                    }
                    return;
                }
                bitBuffer |= num << 24 - bitCount;
                position++;
                bitCount += 8;
                if (num == 255)
                {
                    bitCount--;
                }
            }
            while (bitCount < 24);
            markerPosition = FindMarker();
        }
    }

    private int FindMarker()
    {
        int i;
        for (i = position; i < length && buffer[i] != 255; i++)
        {
        }
        return i;
    }

    private int CountLeadingZeros()
    {
        if (bitCount < 16)
        {
            FillBits();
        }
        uint num = bitBuffer;
        for (int i = 0; i < 16; i++)
        {
            if ((num & 18446744071562067968u) != 0)
            {
                return i;
            }
            num <<= 1;
        }
        return -1;
    }

    private int GetConsumedPosition()
    {
        int num = bitCount;
        int i = position;
		// With position 10, 12 buffered bits and no 255 bytes, the walk steps back once, leaves 4
		// bits and returns 9.
		for (; i > 0; i--)
        {
            int num2 = ((buffer[i - 1] != byte.MaxValue) ? 8 : 7);
            if (num < num2)
            {
                break;
            }
            num -= num2;
        }
        return i;
    }

    private bool FillFast()
    {
        // This path is taken only when four bytes lie before the next 255. While markerPosition is
        // 0 the first fill uses the slow path. With 5 bits held, 3 whole bytes are added and 29
        // bits result.
        if (position < markerPosition - 3)
        {
            bitBuffer |= ReadUInt32At(position) >> bitCount;
            int num = 32 - bitCount >> 3;
            position += num;
            bitCount += num * 8;
            return true;
        }
        return false;
    }

    private uint ReadUInt32At(int a)
    {
        return (uint)((buffer[a] << 24) | (buffer[a + 1] << 16) | (buffer[a + 2] << 8) | buffer[a + 3]);
    }
}
