/*
 * Reads bit fields from a stream, most significant bit first, through a small byte buffer. The
 * BitBuffer struct keeps the buffered bytes, the current byte index and a bit index from 0 to 8. A
 * byte index of -1 means nothing is buffered, and a bit index of 8 means the byte is used up, with
 * the move to the next byte deferred until the next read. ReadBits refills from the stream
 * whenever the index passes the end of the array. PeekBits and ReadBitAt snapshot the struct and
 * the stream position, then restore both afterward.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class BitReader4
{
    public readonly Stream Source;
    protected BitReader4.BitBuffer Buffer;

    /// <summary>
    /// bufferSize is the number of bytes fetched per refill; the starting byte position of -1 makes
    /// the first read call FillBuffer.
    /// </summary>
    public BitReader4(Stream source, int bufferSize = 4)
    {
        if (source == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1523032113));
        }

        if (bufferSize <= 0)
        {
            throw new ArgumentOutOfRangeException(StringTable.GetString(1523032122));
        }

        Source = source;
        Buffer.SetData(new byte[bufferSize]);
        Buffer.SetDataLength(bufferSize);
        Buffer.SetBytePosition(-1);
    }

    public ulong GetBitPosition()
    {
        // While nothing is buffered, the position is the stream position in bits, which the formula
        // below would not give.
        if (Buffer.GetBytePosition() == -1)
        {
            return (ulong)Source.Position * 8ul;
        }

        // Source.Position sits past the buffered block, so subtracting its length and adding the
        // byte index gives the current byte. E.g. a 4-byte buffer filled from offset 0 (Position
        // 4), at byte 1 and bit 3, gives (4 - 4 + 1) * 8 + 3 = 11.
        return ((ulong)Source.Position - (ulong)Buffer.GetDataLength() + (ulong)Buffer.GetBytePosition()) * 8ul + (ulong)Buffer.GetBitPosition();
    }

    public void SeekToBit(long position)
    {
        Source.Position = position;
        // Reset sets the byte position to -1 and zeroes the array, so the next read refills from
        // the new stream position.
        Buffer.Reset();
    }

    public bool IsAligned()
    {
        // Both 0 and 8 count, because a finished byte keeps bit position 8 until the next read
        // moves on.
        return Buffer.GetBitPosition() == 0 || Buffer.GetBitPosition() == 8;
    }

    public bool HasMoreBits()
    {
        return Buffer.GetBytePosition() >= 0 && (Buffer.GetBitPosition() < 8 || Buffer.GetBytePosition() + 1 < Buffer.GetDataLength()) || Source.CanRead && Source.Position < Source.Length;
    }

    protected int FillBuffer()
    {
        // Near the end of the stream, a fresh zeroed array replaces the data and the data length
        // shrinks to the bytes left, so slots past the end stay zero after the read.
        if (Source.Position + Buffer.GetData().Length > Source.Length)
        {
            Buffer.SetData(new byte[Buffer.GetData().Length]);
            Buffer.SetDataLength((int)(Source.Length - Source.Position));
        }

        Buffer.SetBytePosition(0);
        return Source.Read(Buffer.GetData(), 0, Buffer.GetData().Length);
    }

    public int ReadBits(int count)
    {
        // A count of 0 returns 0 without touching the buffer; a negative count or one above 32
        // throws.
        if (count <= 0 || count > 32)
        {
            if (count == 0)
            {
                return 0;
            }

            throw new ArgumentOutOfRangeException(StringTable.GetString(1523032111));
        }

        int result = 0;
        int remaining = count;
        if (Buffer.GetBytePosition() < 0)
        {
            FillBuffer();
        }

        while (remaining > 0)
        {
            // Bit position 8 is consumed here by stepping to the next byte, refilling once the
            // whole array has been read.
            if (Buffer.GetBitPosition() == 8)
            {
                Buffer.SetBitPosition(0);
                Buffer.SetBytePosition(Buffer.GetBytePosition() + 1);
                if (Buffer.GetBytePosition() == Buffer.GetData().Length)
                {
                    FillBuffer();
                }
            }

            int bits = Math.Min(remaining, 8 - Buffer.GetBitPosition());
            int mask = (1 << bits) - 1;
            result <<= bits;
            // Shifts the wanted bits to the bottom and masks them; e.g. byte 0xB4 (10110100) at
            // bit 0 with 3 bits gives (0xB4 >> 5) & 7 = 5. Earlier bits are shifted up, so the
            // first bit read ends highest.
            result |= (Buffer.GetData()[Buffer.GetBytePosition()] >> (8 - Buffer.GetBitPosition() - bits)) & mask;
            Buffer.SetBitPosition(Buffer.GetBitPosition() + bits);
            remaining -= bits;
        }

        return result;
    }

    public string ReadString()
    {
        string text = string.Empty;
        int value;
        do
        {
            // Reads bytes until a zero byte; the zero is appended as well, so the result ends with
            // a null character.
            value = ReadBits(8);
            text += Convert.ToChar(value).ToString();
        }
        while (value != 0);
        return text;
    }

    public bool ReadBit()
    {
        return ReadBits(1) == 1;
    }

    public int PeekBits(int count)
    {
        // Assigning the struct copies its fields but shares the array, so the clone keeps the
        // saved bytes intact when ReadBits refills into the live array.
        BitBuffer saved = Buffer;
        saved.SetData((byte[])Buffer.GetData().Clone());
        saved.SetStreamPosition(Source.Position);
        int value = ReadBits(count);
        Source.Position = saved.GetStreamPosition();
        Buffer = saved;
        return value;
    }

    public void SkipBits(int count)
    {
        int remaining = count;
        // Bits left in the buffer are read off in chunks of at most 32. Whole bytes beyond that
        // are skipped with a stream seek, and the buffer is refilled before the final sub-byte
        // bits are read.
        int available = Math.Min(remaining, (Buffer.GetData().Length - Math.Max(Buffer.GetBytePosition(), 0)) * 8 - Buffer.GetBitPosition());
        int bits = Math.Min(remaining, available);
        while (bits > 32)
        {
            ReadBits(32);
            bits -= 32;
            remaining -= 32;
        }

        ReadBits(bits);
        remaining -= bits;
        if (remaining == 0)
        {
            return;
        }

        Source.Seek((long)(remaining / 8), SeekOrigin.Current);
        remaining %= 8;
        Buffer.SetBitPosition(0);
        if (Source.CanRead && Source.Position < Source.Length)
        {
            FillBuffer();
        }
        else
        {
            Buffer.SetBytePosition(-1);
        }

        if (remaining == 0)
        {
            return;
        }

        ReadBits(remaining);
    }

    public int ReadBitAt(long bitOffset)
    {
        int index, bit;
        BitBuffer saved = Buffer;
        saved.SetData((byte[])Buffer.GetData().Clone());
        saved.SetStreamPosition(Source.Position);
        // Reset zeroes the live array in place, which is why the array was cloned first.
        Buffer.Reset();
        long byteOffset = bitOffset / 8L;
        long bitIndex = bitOffset % 8L;
        Source.Position = byteOffset;
        bit = 0;
        // Reads bits 0 through bitIndex of the target byte and keeps the last; e.g. bitOffset 13
        // reads byte 1 and returns its sixth bit from the top.
        for (index = 0; index <= bitIndex; index++)
        {
            bit = ReadBits(1);
        }

        Source.Position = saved.GetStreamPosition();
        Buffer = saved;
        return bit;
    }

    protected struct BitBuffer
    {
        private byte[] data;
        private int dataLength;
        private int bytePosition;
        private int bitPosition;
        private long streamPosition;

        public byte[] GetData()
        {
            return data;
        }

        public void SetData(byte[] value)
        {
            data = value;
        }

        public int GetDataLength()
        {
            return dataLength;
        }

        public void SetDataLength(int value)
        {
            dataLength = value;
        }

        public int GetBytePosition()
        {
            return bytePosition;
        }

        public void SetBytePosition(int value)
        {
            bytePosition = value;
        }

        public int GetBitPosition()
        {
            return bitPosition;
        }

        public void SetBitPosition(int value)
        {
            bitPosition = value;
        }

        public long GetStreamPosition()
        {
            return streamPosition;
        }

        public void SetStreamPosition(long value)
        {
            streamPosition = value;
        }

        public void Reset()
        {
            SetBitPosition(0);
            SetBytePosition(-1);
            for (int i = 0; i < GetData().Length; i++)
            {
                GetData()[i] = 0;
            }
        }

        public string ToHexString()
        {
            List<string> parts = new List<string>();
            foreach (byte value in GetData())
            {
                string hex = Convert.ToString(value, 16).PadLeft(2, '0');
                parts.Add(hex);
            }

            return string.Join(StringTable.GetString(1522931482), parts.ToArray());
        }
    }
}
