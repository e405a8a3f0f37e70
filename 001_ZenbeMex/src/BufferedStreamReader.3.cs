/*
 * Reads a stream into a growing in-memory byte array on demand and decodes big-endian integers and
 * floats at a movable position. Each read first uses bytes already buffered. When too few remain
 * it calls FillBuffer, which grows the array through GrowBuffer up to a cap, reads what the stream
 * reports as left, and disposes the stream once a read returns nothing. Until that end is known,
 * the position may be moved past the buffered length. All seven single-value write methods throw
 * an IOException, while WriteChunk copies bytes out.
 */
using System;

using System.IO;

internal sealed class BufferedStreamReader : IBinaryStream, INumericReader, INumericWriter
{
    private Stream stream;

    /// <summary>
    /// Upper bound on buffer.Length, stored one larger than the requested maximum unless that was
    /// int.MaxValue.
    /// </summary>
    private int maxCapacity;

    private int growthIncrement;

    private byte[] buffer;

    /// <summary>
    /// Count of valid bytes in buffer; the array beyond this is spare capacity.
    /// </summary>
    private int length;

    /// <summary>
    /// Index of the next byte to read; it can exceed length only while the end of the stream is not
    /// yet known.
    /// </summary>
    private int position;

    /// <summary>
    /// Set when a read returns no data; the stream is then disposed and set to null, so FillBuffer
    /// must not run again.
    /// </summary>
    private bool endOfStream;

    public BufferedStreamReader(
        Stream source,
        int initialSize,
        int increment,
        int maxSize)
    {
        // The initial size may be zero, but the increment and maximum must be positive and the
        // source non-null; any violation gives a bare ArgumentException.
        if (initialSize < 0 || increment <= 0 || maxSize <= 0 || source == null)
        {
            throw new ArgumentException();
        }
        stream = source;
        // Both sizes get one extra byte, skipping int.MaxValue to avoid overflow; the default
        // 262144 gives a 262145-byte first array.
        if (initialSize < int.MaxValue)
        {
            initialSize++;
        }
        buffer = new byte[initialSize];
        growthIncrement = increment;
        if (maxSize < int.MaxValue)
        {
            maxSize++;
        }
        maxCapacity = maxSize;
        position = 0;
        length = 0;
        endOfStream = false;
    }

    /// <summary>
    /// Uses a 262144-byte first buffer, 262144-byte growth steps and no cap below int.MaxValue.
    /// </summary>
    public BufferedStreamReader(
Stream source
)
    : this(source, 262144, 262144, int.MaxValue)
    {
    }

    public int GetPosition()
    {
        return position;
    }

    public int ReadInt32()
    {
        return 0;
    }

    /// <summary>
    /// Replaces buffer with a larger array, keeping the first length bytes; the step is
    /// growthIncrement, or whatever room is left below maxCapacity.
    /// </summary>
    private void GrowBuffer()
    {
        int increment = growthIncrement;
        if (buffer.Length + increment > maxCapacity)
        {
            increment = maxCapacity - buffer.Length;
        }
        // No room left means the cap is reached; the message includes maxCapacity.
        if (increment <= 0)
        {
            throw new IOException(
                StringTable2.Lookup(-2076533943) + maxCapacity.ToString() + StringTable2.Lookup(-2076844136));
        }
        byte[] grown;
        try
        {
            // The array is sized with the clamped increment, so the final step stops at maxCapacity.
            grown = new byte[buffer.Length + increment];
        }
        catch (OutOfMemoryException ex)
        {
            // A failed allocation is rethrown as IOException, with the OutOfMemoryException as the
            // inner exception.
            throw new IOException(StringTable2.Lookup(-2076533906), ex);
        }
        System.Array.Copy(buffer, 0, grown, 0, length);
        buffer = grown;
    }

    /// <summary>
    /// Reads everything the stream reports as remaining, from Length minus Position, which requires
    /// a stream that supports both.
    /// </summary>
    private void FillBuffer()
    {
        if (endOfStream)
        {
            throw new ArgumentException(StringTable2.Lookup(-2076533882));
        }
        int count = (int) (stream.Length - stream.Position);
        // When nothing is reported left, one byte is requested so that a zero-byte read can mark
        // the end.
        if (count == 0)
        {
            count = 1;
        }
        // Grows in whole steps until count fits. With a 262145-byte buffer, length 262000 and
        // count 1000, one step to 524289 is enough.
        while (length + count > buffer.Length)
        {
            GrowBuffer();
        }
        int read;
        // Loops because Read may return fewer bytes than asked.
        do
        {
            read = stream.Read(buffer, length, count);
            if (read > 0)
            {
                length += read;
                count -= read;
            }
        } while (count > 0 && read > 0);
        // Only a zero read sets the end. Reading exactly count bytes leaves read above zero and
        // the stream open, so the end is found on a later call.
        if (read <= 0)
        {
            endOfStream = true;
            stream.Dispose();
            stream = null;
        }
    }

    /// <summary>
    /// Drops the buffer and disposes the stream unless FillBuffer already has.
    /// </summary>
    public void Flush()
    {
        buffer = null;
        if (!endOfStream)
        {
            stream.Dispose();
            stream = null;
        }
    }

    /// <summary>
    /// Moves without reading. A target past length is rejected only once the end is known;
    /// otherwise the next read fills or fails.
    /// </summary>
    public void SetPosition(int newPosition)
    {
        if (endOfStream && newPosition > length)
        {
            throw new EndOfStreamException();
        }
        position = newPosition;
    }

    /// <summary>
    /// Pulls the whole stream into memory, since length is final only at the end.
    /// </summary>
    public int GetLength()
    {
        while (!endOfStream)
        {
            FillBuffer();
        }
        return length;
    }

    public byte ReadUInt8()
    {
        return ReadByte2();
    }

    /// <summary>
    /// Fills until the position is covered or the stream ends. A position equal to length then
    /// means a plain end of stream, and a position beyond it, set through SetPosition, gives an
    /// IOException.
    /// </summary>
    public byte ReadByte2()
    {
        if (position < length)
        {
            return buffer[position++];
        }
        while (!endOfStream && position >= length)
        {
            FillBuffer();
        }
        if (position == length)
        {
            throw new EndOfStreamException();
        }
        if (position > length)
        {
            throw new IOException(StringTable2.Lookup(-2076533844));
        }
        return buffer[position++];
    }

    /// <summary>
    /// Copies count bytes from the buffer into destination at offset and advances, filling first if
    /// needed; too few bytes gives EndOfStreamException.
    /// </summary>
    public void WriteChunk(byte[] destination, int offset, int count)
    {
        if (position + count <= length)
        {
            System.Array.Copy(buffer, position, destination, offset, count);
            position += count;
            return;
        }
        while (!endOfStream && position + count > length)
        {
            FillBuffer();
        }
        if (position + count > length)
        {
            throw new EndOfStreamException();
        }
        System.Array.Copy(buffer, position, destination, offset, count);
        position += count;
    }

    public byte ReadByte()
    {
        if (position < length)
        {
            return buffer[position++];
        }
        return ReadByte2();
    }

    /// <summary>
    /// Big-endian, high byte first; the fast path needs two buffered bytes. For example, FF FE
    /// gives -2 after the short cast.
    /// </summary>
    public short ReadInt16()
    {
        if (position + 1 < length)
        {
            return (short) (buffer[position++] << 8 | 255 &
                                                buffer[position++]);
        }
        return (short) (ReadByte2() << 8 | ReadByte2());
    }

    /// <summary>
    /// Same layout without a sign: FF FE gives 65534.
    /// </summary>
    public int ReadUInt16()
    {
        if (position + 1 < length)
        {
            return (255 & buffer[position++]) << 8 | 255 &
                                               buffer[position++];
        }
        return ReadByte2() << 8 | ReadByte2();
    }

    /// <summary>
    /// Four big-endian bytes into an int, so a first byte of 0x80 or more gives a negative result;
    /// FF FF FF FF gives -1.
    /// </summary>
    public int ReadUInt32()
    {
        if (position + 3 < length)
        {
            return buffer[position++] << 24 | (255 & buffer[position++]) << 16 |
                   (255 & buffer[position++]) << 8 | 255 &
                                               buffer[position++];
        }
        return ReadByte2() << 24 | ReadByte2() << 16 | ReadByte2() << 8 | ReadByte2();
    }

    public long ReadInt64()
    {
        // Reads only four bytes; the int is sign-extended when widened, so the mask keeps only the
        // low 32 bits, and 0xFFFFFFFF gives 4294967295.
        if (position + 3 < length)
        {
            return 0xFFFFFFFFL & (buffer[position++] << 24 | (255
                                                   & buffer[position++]) << 16 |
                          (255 & buffer[position++]) << 8 | 255 &
                                                      buffer[position++]);
        }
        return 0xFFFFFFFFL & (ReadByte2() << 24 | ReadByte2() << 16 | ReadByte2() << 8 |
                      ReadByte2());
    }

    /// <summary>
    /// Eight big-endian bytes assembled as ulong and cast to long, so the top bit becomes the sign.
    /// </summary>
    public long ReadUInt64()
    {
        if (position + 7 < length)
        {
            return (long) ((ulong) buffer[position++] << 56 | (ulong) buffer[position++] << 48
                                                      | (ulong) buffer[position++] << 40 |
                                                      (ulong) buffer[position++] << 32 |
                                                      (ulong) buffer[position++] << 24 |
                                                      (ulong) buffer[position++] << 16 |
                                                      (ulong) buffer[position++] << 8 |
                                                      buffer[position++]);
        }
        return (long) ReadByte2() << 56 | (long) ReadByte2() << 48 | (long) ReadByte2() << 40 |
               (long) ReadByte2() << 32
               | (long) ReadByte2() << 24 | (long) ReadByte2() << 16 | (long) ReadByte2() << 8 | ReadByte2();
    }

    /// <summary>
    /// Builds an int from four big-endian bytes and reinterprets its bits as an IEEE 754 float; 3F
    /// 80 00 00 gives 1.0.
    /// </summary>
    public float ReadSingle()
    {
        int bits;
        if (position + 3 < length)
        {
            bits = buffer[position++] << 24 | (255 & buffer[position++]) << 16 |
                (255 & buffer[position++]) << 8 | 255 & buffer[position++];
        }
        else
        {
            bits = ReadByte2() << 24 | ReadByte2() << 16 | ReadByte2() << 8 | ReadByte2();
        }
        // GetBytes and ToSingle share the machine byte order, so the bits carry over unchanged.
        return BitConverter.ToSingle(BitConverter.GetBytes(bits), 0);
    }

    /// <summary>
    /// Same as ReadSingle for eight bytes; 3F F0 00 00 00 00 00 00 gives 1.0.
    /// </summary>
    public double ReadDouble()
    {
        long bits;
        if (position + 7 < length)
        {
            bits = (long) ((ulong) buffer[position++] << 56 | (ulong) buffer[position++] << 48
                                                   | (ulong) buffer[position++] << 40 |
                                                   (ulong) buffer[position++] << 32 |
                                                   (ulong) buffer[position++] << 24 |
                                                   (ulong) buffer[position++] << 16 |
                                                   (ulong) buffer[position++] << 8 |
                                                   buffer[position++]);
        }
        else
        {
            bits = (long) ReadByte2() << 56 | (long) ReadByte2() << 48 | (long) ReadByte2() << 40 |
                (long) ReadByte2() << 32
                | (long) ReadByte2() << 24 | (long) ReadByte2() << 16 | (long) ReadByte2() << 8 | ReadByte2();
        }
        return BitConverter.ToDouble(BitConverter.GetBytes(bits), 0);
    }

    /// <summary>
    /// Skips count bytes without reading them and returns count; the range is checked only once the
    /// end of the stream is known.
    /// </summary>
    public int ReadIntWithDefault(int count)
    {
        if (endOfStream && position + count > length)
        {
            throw new EndOfStreamException();
        }
        position += count;
        return count;
    }

    public void Rewind()
    {
    }

    /// <summary>
    /// Every single-value write fails with the same IOException message.
    /// </summary>
    public void WriteByte(byte value)
    {
        throw new IOException(StringTable2.Lookup(-2076660598));
    }

    public void WriteInt32(int value)
    {
        throw new IOException(StringTable2.Lookup(-2076660598));
    }

    public void WriteUInt32(int value)
    {
        throw new IOException(StringTable2.Lookup(-2076660598));
    }

    public void WriteMarker(int value)
    {
        throw new IOException(StringTable2.Lookup(-2076660598));
    }

    public void WriteInt64(long value)
    {
        throw new IOException(StringTable2.Lookup(-2076660598));
    }

    public void WriteSingle(float value)
    {
        throw new IOException(StringTable2.Lookup(-2076660598));
    }

    public void WriteDouble(double value)
    {
        throw new IOException(StringTable2.Lookup(-2076660598));
    }
}
