/*
 * Helpers for a JPEG-style decoder: byte-reversing number reads from a byte array, argument
 * checks, the remaining stream length, and block reads from a SegmentedStreamReader. ReadBlock
 * serves bytes from the reader's current buffer and, when that runs short, calls FillBlock in a
 * loop, which pulls new segments through ReadSegment. The reader's offsets, remaining count, total
 * read and EndOfStream flag are shared state that every path keeps in step. The value 4294967294
 * is -2 as a uint; ReadSegment returns it for end of stream, and ReadBlock returns it when no
 * bytes were read at end of stream.
 */
using System;

internal sealed class ByteConverterHelper
{
    /// <summary>
    /// Copies count bytes into a four-byte array in reverse order, so the first source byte becomes
    /// the most significant. On a little-endian machine, count 2 with data {0x12, 0x34} fills bytes
    /// as {0x34, 0x12, 0, 0}, which gives 0x1234.
    /// </summary>
    public static uint ReadUInt32FromStream(byte[] data, uint offset, ref uint value, uint count)
    {
        byte[] bytes = new byte[4];
        while (count-- > 0u)
        {
            bytes[count] = data[offset++];
        }
        value = BitConverter.ToUInt32(bytes, 0);
        return value;
    }

    /// <summary>
    /// Reverses all four bytes before conversion, so the source is read as big-endian on a
    /// little-endian machine.
    /// </summary>
    public static float ReadSingleFromStream(byte[] data, uint offset, ref float value)
    {
        int count = 4;
        byte[] bytes = new byte[count];
        while (count-- > 0)
        {
            bytes[count] = data[offset++];
        }
        value = BitConverter.ToSingle(bytes, 0);
        return value;
    }

    /// <summary>
    /// Reads eight bytes in the same reversed order to get a double.
    /// </summary>
    public static double ReadDoubleFromStream(byte[] data, uint offset, ref double value)
    {
        int count = 8;
        byte[] bytes = new byte[count];
        while (count-- > 0)
        {
            bytes[count] = data[offset++];
        }
        value = BitConverter.ToDouble(bytes, 0);
        return value;
    }

    /// <summary>
    /// Returns true or throws ArgumentNullException; it never returns false.
    /// </summary>
    public static bool ValidateArgs(MetadataContext context, SegmentedStreamReader reader)
    {
        if (context == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923673183));
        }
        if (reader == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923673162));
        }
        return true;
    }

    /// <summary>
    /// Throws when the byte count read is negative or larger than the stream length. Otherwise it
    /// returns length minus read, for example 100 - 40 = 60, and 0 when the length is 0.
    /// </summary>
    public static long GetRemainingLength(SegmentedStreamReader reader)
    {
        if (reader.GetTotalRead() < 0L)
        {
            throw new JpegFormatException(ResourceStrings2.GetString(-923673157));
        }
        if (reader.GetStreamLength() < (ulong)reader.GetTotalRead())
        {
            throw new JpegFormatException(ResourceStrings2.GetString(-923673245));
        }
        if (reader.GetStreamLength() <= 0ul) { return 0L; }
        return (long)reader.GetStreamLength() - reader.GetTotalRead();
    }

    public static uint ReadBlock(SegmentedStreamReader reader, byte[] buffer, ref uint offset, uint count)
    {
        uint total = 0u;
        // Fast path: the current buffer already holds count bytes, so they are copied and all
        // counters move forward by count.
        if (reader.GetBufferRemaining() >= count)
        {
            Array.Copy(reader.GetCurrentBuffer(), (int)reader.GetCurrentOffset(), buffer, (int)offset, (int)count);
            reader.SetCurrentOffset(reader.GetCurrentOffset() + count);
            reader.SetBufferRemaining(reader.GetBufferRemaining() - count);
            total += count;
            reader.SetTotalRead(reader.GetTotalRead() + count);
            return total;
        }
        // At end of stream the rest of the buffer is returned as a short read. If that rest is
        // empty, the -2 sentinel is returned.
        if ((reader.GetReadState() & ReadStateFlags.EndOfStream) == ReadStateFlags.EndOfStream)
        {
            total += reader.GetBufferRemaining();
            Array.Copy(reader.GetCurrentBuffer(), (int)reader.GetCurrentOffset(), buffer, (int)offset, (int)reader.GetBufferRemaining());
            reader.SetCurrentOffset(reader.GetCurrentOffset() + reader.GetBufferRemaining());
            reader.SetTotalRead(reader.GetTotalRead() + reader.GetBufferRemaining());
            reader.SetBufferRemaining(0u);
            if (total <= 0u) { return 4294967294u; }
            return total;
        }
        // Drains the buffered leftover into the caller's buffer first, then moves offset and count
        // past it so the refill loop fetches only the bytes still missing.
        if (reader.GetBufferRemaining() > 0u)
        {
            total += reader.GetBufferRemaining();
            Array.Copy(reader.GetCurrentBuffer(), (int)reader.GetCurrentOffset(), buffer, (int)offset, (int)reader.GetBufferRemaining());
            reader.SetCurrentBuffer(reader.GetOriginalBuffer());
            reader.SetCurrentOffset(reader.GetStartOffset());
            offset = offset + reader.GetBufferRemaining();
            count -= reader.GetBufferRemaining();
            reader.SetTotalRead(reader.GetTotalRead() + reader.GetBufferRemaining());
            reader.SetBufferRemaining(0u);
        }
        else
        {
            reader.SetCurrentBuffer(reader.GetOriginalBuffer());
            reader.SetCurrentOffset(reader.GetStartOffset());
        }
        uint result;
        // FillBlock returns false after a short segment, so the loop keeps reading until count is
        // met or the stream ends.
        do { } while (!FillBlock(reader, buffer, ref offset, ref count, ref total, out result));
        return result;
    }

    private static bool FillBlock(SegmentedStreamReader reader, byte[] buffer, ref uint offset, ref uint count, ref uint total, out uint result)
    {
        result = 0u;
        byte[] segment;
        // A request smaller than the pending segment size reads a whole segment into the reader.
        // The unused tail then stays buffered for later ReadBlock calls.
        if (count < reader.GetPendingCount())
        {
            reader.SetBufferRemaining((uint)reader.ReadSegment(out segment, reader.GetPendingCount()));
            reader.SetOriginalBuffer(segment);
            reader.SetCurrentBuffer(segment);
            reader.SetStartOffset(0ul);
            reader.SetCurrentOffset(0ul);
            if (reader.GetBufferRemaining() == 4294967294u)
            {
                reader.SetBufferRemaining(0u);
                reader.SetReadState(reader.GetReadState() | ReadStateFlags.EndOfStream);
                // Returns the bytes gathered so far, or the -2 sentinel if this call got none.
                result = (uint)(total > 0u ? (int)total : -2);
                return true;
            }
            // A short segment is copied whole, and count shrinks by its length. Returning false
            // then asks for another segment.
            if (reader.GetBufferRemaining() < count)
            {
                total = total + reader.GetBufferRemaining();
                Array.Copy(reader.GetCurrentBuffer(), (int)reader.GetCurrentOffset(), buffer, (int)offset, (int)reader.GetBufferRemaining());
                reader.SetCurrentBuffer(reader.GetOriginalBuffer());
                reader.SetCurrentOffset(reader.GetStartOffset());
                offset = offset + reader.GetBufferRemaining();
                count = count - reader.GetBufferRemaining();
                reader.SetTotalRead(reader.GetTotalRead() + reader.GetBufferRemaining());
                reader.SetBufferRemaining(0u);
            }
            else
            {
                total = total + count;
                Array.Copy(reader.GetCurrentBuffer(), (int)reader.GetCurrentOffset(), buffer, (int)offset, (int)count);
                reader.SetCurrentOffset(reader.GetCurrentOffset() + count);
                reader.SetBufferRemaining(reader.GetBufferRemaining() - count);
                reader.SetTotalRead(reader.GetTotalRead() + count);
                result = total;
                return true;
            }
        }
        else
        {
            // Larger requests read exactly count bytes into a temporary segment. That segment is
            // copied out and not kept as the reader's buffer.
            reader.SetBufferRemaining((uint)reader.ReadSegment(out segment, count));
            if (reader.GetBufferRemaining() == 4294967294u)
            {
                reader.SetBufferRemaining(0u);
                reader.SetReadState(reader.GetReadState() | ReadStateFlags.EndOfStream);
                result = (uint)(total > 0u ? (int)total : -2);
                return true;
            }
            Array.Copy(segment, 0, buffer, (int)offset, (int)reader.GetBufferRemaining());
            // A short read is copied and subtracted from count. The loop then tries again.
            if (reader.GetBufferRemaining() < count)
            {
                total = total + reader.GetBufferRemaining();
                reader.SetCurrentBuffer(reader.GetOriginalBuffer());
                reader.SetCurrentOffset(reader.GetStartOffset());
                offset = offset + reader.GetBufferRemaining();
                count = count - reader.GetBufferRemaining();
                reader.SetTotalRead(reader.GetTotalRead() + reader.GetBufferRemaining());
                reader.SetBufferRemaining(0u);
            }
            else
            {
                total = total + reader.GetBufferRemaining();
                reader.SetTotalRead(reader.GetTotalRead() + reader.GetBufferRemaining());
                reader.SetCurrentBuffer(reader.GetOriginalBuffer());
                reader.SetCurrentOffset(reader.GetStartOffset());
                reader.SetBufferRemaining(0u);
                result = total;
                return true;
            }
        }
        return false;
    }
}
