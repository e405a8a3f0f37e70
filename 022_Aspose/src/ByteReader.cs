/*
 * Static helpers for CodestreamReader. Fixed-size numbers are read from a byte array by reversing
 * their bytes before BitConverter. ReadBytes fills a target array from the reader's current buffer
 * and calls ReadNextChunk repeatedly until the count is met or the data ends. Both methods move
 * the reader's buffer state through the adlq overloads, so each copy must be followed by the
 * matching state updates in the order shown.
 */
using System;
using Aspose.PSD.FileFormats.Jpeg2000;

internal sealed partial class ByteReader
{
    /// <summary>
    /// Byte data[offset] goes to buffer[count-1], so on a little-endian machine this reads a
    /// big-endian value. For example, count 2 over 0x01 0x02 gives 0x0102. A count above 4
    /// overflows the buffer, and offset is a copy, so the caller's offset doesn't move.
    /// </summary>
    public static uint ReadUInt32(byte[] data, uint offset, ref uint value, uint count)
    {
        byte[] buffer = new byte[4];
        while (count-- > 0)
        {
            buffer[count] = data[offset++];
        }
        value = BitConverter.ToUInt32(buffer, 0);
        return value;
    }

    /// <summary>
    /// Same byte reversal as ReadUInt32 for a 4-byte float. The result is written to value and also
    /// returned.
    /// </summary>
    public static float ReadSingle(byte[] data, uint offset, ref float value)
    {
        int size = 4;
        byte[] buffer = new byte[size];
        while (size-- > 0)
        {
            buffer[size] = data[offset++];
        }
        value = BitConverter.ToSingle(buffer, 0);
        return value;
    }

    public static double ReadDouble(byte[] data, uint offset, ref double value)
    {
        int size = 8;
        byte[] buffer = new byte[size];
        while (size-- > 0)
        {
            buffer[size] = data[offset++];
        }
        value = BitConverter.ToDouble(buffer, 0);
        return value;
    }

    /// <summary>
    /// Throws ArgumentNullException when either argument is null; otherwise it always returns true.
    /// </summary>
    public static bool ValidateArguments(RenderContext2 context, CodestreamReader reader)
    {
        if (context == null)
        {
            throw new ArgumentNullException("imageReader");
        }
        if (reader == null)
        {
            throw new ArgumentNullException("channel");
        }
        return true;
    }

    /// <summary>
    /// Gives adlq() minus atiw(), after rejecting a negative atiw() or an atiw() beyond adlq(). For
    /// example, adlq() 100 and atiw() 30 give 70; adlq() 0 gives 0.
    /// </summary>
    public static long GetRemainingLength(CodestreamReader reader)
    {
        if (reader.atiw() < 0)
        {
            throw new Jpeg2000CustomException("Error - _Channel.offset must not be less than zero");
        }
        if (reader.adlq() < (ulong)reader.atiw())
        {
            throw new Jpeg2000CustomException("Error - _Channel.offset must not be greater than length(_Channel.limit)");
        }
        if (reader.adlq() <= 0)
        {
            return 0;
        }
        return (long)reader.adlq() - reader.atiw();
    }

    /// <summary>
    /// Three cases are handled in order. If the buffer holds at least count bytes, they are copied
    /// directly. If EndOfData is already flagged, only what is left is copied. Otherwise the
    /// remainder is copied and ReadNextChunk is looped. For example, count 10 with 4 buffered
    /// copies 4 and then fetches chunks for the other 6.
    /// </summary>
    public static uint ReadBytes(CodestreamReader reader, byte[] target, ref uint position, uint count)
    {
        uint total = 0;
        if (reader.ativ() >= count)
        {
            System.Array.Copy(reader.atix(), (int)reader.atja(), target, position, count);
            reader.adlq(reader.atja() + (count));
            reader.adlq(reader.ativ() - (count));
            total += count;
            reader.adlq(reader.atiw() + count);
            return total;
        }
        if ((reader.atiz() & BufferFlags.EndOfData) == BufferFlags.EndOfData)
        {
            total += reader.ativ();
            System.Array.Copy(reader.atix(), (int)reader.atja(), target, position, reader.ativ());
            reader.adlq(reader.atja() + reader.ativ());
            reader.adlq(reader.atiw() + reader.ativ());
            reader.adlq(0u); // reset
            // When nothing was left to copy, 0xFFFFFFFE is returned instead of 0.
            return total <= 0 ? 0xFFFFFFFE : total;
        }
        if (reader.ativ() > 0)
        {
            total += reader.ativ();
            System.Array.Copy(reader.atix(), (int)reader.atja(), target, position, reader.ativ());
            reader.adlq(reader.atjb());
            reader.adlq(reader.adls());
            // position and count are advanced only in this partial case, so the chunk loop
            // continues right after the copied bytes.
            position += reader.ativ();
            count -= reader.ativ();
            reader.adlq(reader.atiw() + reader.ativ());
            reader.adlq(0u);
        }
        else
        {
            reader.adlq(reader.atjb());
            reader.adlq(reader.adls());
        }
        uint result;
        // The loop repeats until ReadNextChunk reports that it is finished, and result holds the
        // value it produced.
        while (!ReadNextChunk(reader, target, ref position, ref count, ref total, out result)) { }
        return result;
    }

    /// <summary>
    /// Returns true with result set once the request is met or the data ends; returns false to ask
    /// for another round. A request smaller than adlr() fetches a full adlr()-sized chunk and makes
    /// it the reader's buffer. A larger request reads count bytes into a separate chunk.
    /// </summary>
    static bool ReadNextChunk(CodestreamReader reader, byte[] target, ref uint position, ref uint count, ref uint total, out uint result)
    {
        result = 0;
        byte[] chunk;
        if (count < reader.adlr())
        {
            reader.adlq((uint)reader.adlt(out chunk, reader.adlr()));
            reader.adlr(chunk);
            reader.adlq(chunk);
            reader.adlr(0ul);
            reader.adlq(0ul);
            // When adlt reports 0xFFFFFFFE, the EndOfData flag is set. The result is the running
            // total, or 0xFFFFFFFE if nothing was copied at all.
            if (reader.ativ() == 0xFFFFFFFE)
            {
                reader.adlq(0u);
                reader.adlq(reader.atiz() | BufferFlags.EndOfData);
                result = total > 0 ? total : 0xFFFFFFFE;
                return true;
            }
            // A short chunk is copied in full and the loop goes on with the reduced count;
            // otherwise exactly count bytes are taken and the rest stays buffered.
            if (reader.ativ() < count)
            {
                total += reader.ativ();
                System.Array.Copy(reader.atix(), (int)reader.atja(), target, position, reader.ativ());
                reader.adlq(reader.atjb());
                reader.adlq(reader.adls());
                position += reader.ativ();
                count -= reader.ativ();
                reader.adlq(reader.atiw() + reader.ativ());
                reader.adlq(0u);
            }
            else
            {
                total += count;
                System.Array.Copy(reader.atix(), (int)reader.atja(), target, position, count);
                reader.adlq(reader.atja() + count);
                reader.adlq(reader.ativ() - count);
                reader.adlq(reader.atiw() + count);
                result = total;
                return true;
            }
        }
        else
        {
            reader.adlq((uint)reader.adlt(out chunk, count));
            System.Array.Copy(chunk, 0, target, position, reader.ativ());
            position = 0;
            if (reader.ativ() == 0xFFFFFFFE)
            {
                reader.adlq(0u);
                reader.adlq(reader.atiz() | BufferFlags.EndOfData);
                result = total > 0 ? total : 0xFFFFFFFE;
                return true;
            }
            if (reader.ativ() < count)
            {
                total += reader.ativ();
                reader.adlq(reader.atjb());
                reader.adlq(reader.adls());
                position += reader.ativ();
                count -= reader.ativ();
                reader.adlq(reader.atiw() + reader.ativ());
                reader.adlq(0u);
            }
            else
            {
                total += reader.ativ();
                reader.adlq(reader.atiw() + reader.ativ());
                reader.adlq(reader.atjb());
                reader.adlq(reader.adls());
                reader.adlq(0u);
                result = total;
                return true;
            }
        }
        return false;
    }
}
