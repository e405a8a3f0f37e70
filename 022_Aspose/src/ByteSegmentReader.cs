/*
 * Reads bytes and big-endian integers from a window of a shared byte store, reached through the
 * inherited canvas and GetOffset, and keeps a lazily cached 32-bit checksum over that window.
 * Every multi-byte reader is built from ReadByte, so any byte past the end raises
 * IndexOutOfRangeException. Slices wrap the same store at a new offset. SetSegments can limit the
 * checksum to start/end pairs; it copies its input and clears the cached flag, so the next
 * Checksum call recomputes under the lock.
 */
using System;
using System.IO;
using System.Text;

/// <summary>
/// Reads big-endian values from a segment of bytes.
/// </summary>
internal class ByteSegmentReader : Segment
{
    /// <summary>
    /// Volatile so the unlocked fast path in Checksum sees the value published inside
    /// ComputeChecksum, where it is set only after checksum is stored.
    /// </summary>
    private volatile bool checksumComputed;

    /// <summary>
    /// The sum masked to its low 32 bits; meaningful only while checksumComputed is true.
    /// </summary>
    private long checksum;

    /// <summary>
    /// Flat start/end offset pairs for the checksum, with null meaning the whole window; in an
    /// odd-length array the last start is unpaired and runs to GetLength().
    /// </summary>
    private volatile int[] segments;

    /// <summary>
    /// Guards segment replacement and checksum computation so the two cannot interleave.
    /// </summary>
    private object syncRoot = new object();

    #region Constructors
    /// <summary>
    /// Initializes a new instance of the <see cref="ByteSegmentReader"/> class.
    /// </summary>
    protected ByteSegmentReader(ByteSource2 source) : base(source)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ByteSegmentReader"/> class.
    /// </summary>
    protected ByteSegmentReader(ByteSegmentReader array, int offset)
        : base(array, offset)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ByteSegmentReader"/> class.
    /// </summary>
    protected ByteSegmentReader(ByteSegmentReader array, int offset, int count)
        : base(array, offset, count)
    {
    }
    #endregion


    #region Public Static Methods
    /// <summary>
    /// Wraps the array in a ByteArraySource2 and uses the protected source constructor, giving a
    /// reader over the whole array.
    /// </summary>
    public static ByteSegmentReader FromBytes(byte[] data)
    {
        ByteSource2 source = new ByteArraySource2(data);
        return new ByteSegmentReader(source);
    }

    #endregion


    #region Public Methods
    /// <summary>
    /// Returns a slice sharing the data of this buffer.
    /// </summary>
    /// <returns>The newly allocated buffer.</returns>
    public override Segment Slice(int offset, int count)
    {
        // The range must end within GetSize(): with size 10, Slice(8, 2) is accepted and Slice(8,
        // 3) throws.
        if (offset < 0 || offset + count > GetSize())
        {
            throw new IndexOutOfRangeException(StringTable.DecodeString(2109579753));
        }

        ByteSegmentReader buffer = new ByteSegmentReader(this, offset, count);
        return buffer;
    }

    /// <summary>
    /// Returns a slice sharing the data of this buffer.
    /// </summary>
    /// <returns>The newly allocated buffer.</returns>
    public override Segment Slice(int offset)
    {
        // An offset equal to GetSize() is accepted here.
        if (offset < 0 || offset > GetSize())
        {
            throw new IndexOutOfRangeException(StringTable.DecodeString(2109579753));
        }

        ByteSegmentReader buffer = new ByteSegmentReader(this, offset);
        return buffer;
    }

    /// <summary>
    /// Converts the buffer to a printable representation.
    /// for debugging purposes.
    /// </summary>
    /// <param name="index">the number of bytes to dump from the start of the buffer</param>
    /// <returns>a hex dump of the data.</returns>
    public string Describe(int index)
    {
        StringBuilder sb = new StringBuilder();
        // The pos= field shows the checksum, so describing the buffer can trigger a full checksum
        // computation.
        sb.Append("ByteBuffer(Length=" + GetLength() + " pos=" + Checksum() + "):");
        sb.Append(canvas.ToHexString(GetOffset(0), ClampCount(0, index)));
        return sb.ToString();
    }

    public string DescribeDefault()
    {
        return Describe(0);
    }

    /// <summary>
    /// Double-checked: the unlocked flag test skips locking once the sum exists, and
    /// ComputeChecksum tests the flag again under the lock.
    /// </summary>
    public long Checksum()
    {
        if (!checksumComputed)
        {
            ComputeChecksum();
        }

        return checksum;
    }

    /// <summary>
    /// Copies the caller's array so later changes to it cannot alter the checksum ranges; an empty
    /// array is stored as null, meaning the whole window.
    /// </summary>
    public void SetSegments(int[] value)
    {
        lock (syncRoot)
        {
            if (value != null && value.Length != 0)
            {
                int[] copy = new int[value.Length];
                Array.Copy(value, copy, value.Length);
                segments = copy;
            }
            else
            {
                segments = null;
            }

            // The ranges changed, so the cached sum is dropped and the next Checksum call
            // recomputes it.
            checksumComputed = false;
        }
    }

    /// <summary>
    /// Returns a copy so callers cannot change the stored ranges, or an empty array when none are
    /// set.
    /// </summary>
    public int[] GetSegments()
    {
        if (segments != null && segments.Length != 0)
        {
            int[] copy = new int[segments.Length];
            Array.Copy(segments, copy, segments.Length);
            return copy;
        }

        return new int[0];
    }

    public int ReadByte(int index)
    {
        // A negative value from the store marks a position past its data; it becomes an exception
        // here, so every reader built on ReadByte shares this check.
        int value = canvas.ReadByte(GetOffset(index));
        if (value < 0)
        {
            throw new IndexOutOfRangeException(StringTable.DecodeString(2109579600) + string.Format(StringTable.DecodeString(2109579687), index));
        }

        return value;
    }

    public int ReadSByte(int index)
    {
        int value = canvas.ReadByte(GetOffset(index));
        if (value < 0)
        {
            throw new IndexOutOfRangeException(StringTable.DecodeString(2109579600) + string.Format(StringTable.DecodeString(2109579687), index));
        }

        // Shifting left 24 and then arithmetically right 24 sign-extends the byte: 0x7F stays 127
        // and 0xFF becomes -1.
        return value << 24 >> 24;
    }

    public int ReadBytes(int index, byte[] buffer, int offset, int count)
    {
        return canvas.ReadBytes(GetOffset(index), buffer, offset, ClampCount(index, count));
    }

    public int PeekByte(int index)
    {
        return ReadByte(index);
    }

    public int ReadUInt16(int index)
    {
        return 0xFFFF & (ReadByte(index) << 8 | ReadByte(index + 1));
    }

    public int ReadInt16(int index)
    {
        // The signed high byte plus the shifts by 16 give a sign-extended 16-bit value: bytes FF
        // 80 give -128.
        return (ReadSByte(index) << 8 | ReadByte(index + 1)) << 16 >> 16;
    }

    public int ReadUInt24(int index)
    {
        return 0xFFFFFF & (ReadByte(index) << 16 | ReadByte(index + 1) << 8 | ReadByte(index + 2));
    }

    public long ReadUInt32(int index)
    {
        // The OR is done in int, so a high byte of 0x80 or more gives a negative int that widens
        // with sign extension; the mask restores the unsigned value, e.g. bytes 80 00 00 01 give
        // 2147483649.
        return 0xFFFFFFFFL & (ReadByte(index) << 24 | ReadByte(index + 1) << 16 | ReadByte(index + 2) << 8 | ReadByte(index + 3));
    }

    public int ReadInt32(int index)
    {
        long value = ReadUInt32(index);
        // Only values up to 0x7FFFFFFF are accepted; any value with the top bit set throws
        // ArithmeticException instead of wrapping to a negative int.
        if ((value & 0x80000000L) == 0x80000000L)
        {
            throw new ArithmeticException(StringTable.DecodeString(2109579625));
        }

        return (int)value;
    }

    public long ReadUInt32LE(int index)
    {
        // Same as ReadUInt32 but with the least significant byte first.
        return 0xFFFFFFFFL & (ReadByte(index) | ReadByte(index + 1) << 8 | ReadByte(index + 2) << 16 | ReadByte(index + 3) << 24);
    }

    public int ReadInt32Big(int index)
    {
        // Unlike ReadInt32 this keeps the sign: bytes FF FF FF FE give -2.
        return ReadSByte(index) << 24 | ReadByte(index + 1) << 16 | ReadByte(index + 2) << 8 | ReadByte(index + 3);
    }

    public int ReadSignedInt32(int index)
    {
        return ReadInt32Big(index);
    }

    public long ReadUInt64(int index)
    {
        // The high word is shifted as a long, so all 64 bits survive; a high word of 0x80000000 or
        // more yields a negative long.
        return ReadUInt32(index) << 32 | ReadUInt32(index + 4);
    }

    public int ReadUnsupported(int index)
    {
        throw new NotSupportedException();
    }

    public int ReadShort(int index)
    {
        return ReadInt16(index);
    }

    public int ReadUShort(int index)
    {
        return ReadUInt16(index);
    }

    public int WriteTo(StreamWriter writer)
    {
        return canvas.WriteTo(writer, GetOffset(0), GetLength());
    }

    public int CopyFrom(OutputBuffer buffer)
    {
        return canvas.Copy(buffer.GetOffset(0), buffer.canvas, GetOffset(0), GetLength());
    }

    /// <summary>
    /// Searches count ranges, sorted and not overlapping, whose 16-bit starts and ends sit at their
    /// own offsets and strides, and returns the index of the range containing value, or -1. With
    /// ranges [10,20] and [30,40], value 35 returns 1 and value 25 returns -1.
    /// </summary>
    public int BinarySearch16(int startOffset, int startStride, int endOffset, int endStride, int count, int value)
    {
        int middle = 0;
        int low = 0;
        int high = count;
        while (high != low)
        {
            middle = (high + low) / 2;
            int start = ReadUInt16(startOffset + middle * startStride);
            // Below this range's start, so only earlier ranges can hold the value; the end is read
            // only when needed.
            if (value < start)
            {
                high = middle;
            }
            else
            {
                int end = ReadUInt16(endOffset + middle * endStride);
                if (value <= end)
                {
                    return middle;
                }

                low = middle + 1;
            }
        }

        return -1;
    }

    /// <summary>
    /// Same search as BinarySearch16 but over ReadInt32 values, so any start or end with its top
    /// bit set throws.
    /// </summary>
    public int BinarySearch32(int startOffset, int startStride, int endOffset, int endStride, int count, int value)
    {
        int middle = 0;
        int low = 0;
        int high = count;
        while (high != low)
        {
            middle = (high + low) / 2;
            int start = ReadInt32(startOffset + middle * startStride);
            if (value < start)
            {
                high = middle;
            }
            else
            {
                int end = ReadInt32(endOffset + middle * endStride);
                if (value <= end)
                {
                    return middle;
                }

                low = middle + 1;
            }
        }

        return -1;
    }

    /// <summary>
    /// Exact-match search over count ascending 16-bit keys spaced stride bytes apart; returns the
    /// matching index or -1.
    /// </summary>
    public int BinarySearch(int offset, int stride, int count, int value)
    {
        int middle = 0;
        int low = 0;
        int high = count;
        while (high != low)
        {
            middle = (high + low) / 2;
            int current = ReadUInt16(offset + middle * stride);
            if (value < current)
            {
                high = middle;
            }
            else if (value > current)
            {
                low = middle + 1;
            }
            else
            {
                return middle;
            }
        }

        return -1;
    }
    #endregion


    #region Private Methods
    private void ComputeChecksum()
    {
        lock (syncRoot)
        {
            // Another thread may have finished the computation while this one waited on the lock.
            if (checksumComputed)
            {
                return;
            }

            long sum = 0L;
            if (segments == null)
            {
                sum = SumRange(0, GetLength());
            }
            else
            {
                for (int i = 0; i < segments.Length; i += 2)
                {
                    int start = segments[i];
                    // A trailing unpaired start runs to the end of the window: segments {0, 8, 12}
                    // sum 0..8 and 12..GetLength().
                    int end = i == segments.Length - 1 ? GetLength() : segments[i + 1];
                    sum += SumRange(start, end);
                }
            }

            // Keeps only the low 32 bits, so the total wraps like 32-bit unsigned addition.
            checksum = sum & 0xFFFFFFFFL;
            // Set after checksum is written, so a reader that sees true also sees the new sum.
            checksumComputed = true;
        }
    }

    /// <summary>
    /// Sums big-endian 32-bit words from start up to end (exclusive) and pads a final partial word
    /// with zero low bytes.
    /// </summary>
    private long SumRange(int start, int end)
    {
        long sum = 0L;
        int i;
        for (i = start; i <= end - 4; i += 4)
        {
            sum += ReadUInt32(i);
        }

        // The tail starts where the word loop stopped.
        int tail = i;
        // At most three bytes remain and they fill the high bytes of a word: end - start = 6 gives
        // one full word plus bytes 4 and 5 as b0<<24 | b1<<16.
        if (tail < end)
        {
            int b0 = ReadByte(tail);
            int b1 = tail + 1 < end ? ReadByte(tail + 1) : 0;
            int b2 = tail + 2 < end ? ReadByte(tail + 2) : 0;
            // This OR is in int, so a tail byte of 0x80 or more adds a negative value; the 32-bit
            // mask in ComputeChecksum makes the result match unsigned addition.
            sum += b0 << 24 | b1 << 16 | b2 << 8;
        }

        return sum;
    }
    #endregion
}
