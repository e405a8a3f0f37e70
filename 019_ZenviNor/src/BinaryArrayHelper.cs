/*
 * Static helpers that write short, ushort, uint and float arrays one element at a time through a
 * BinaryWriter, convert strings to and from UTF-16 little-endian bytes, and move a stream forward
 * to an alignment boundary. Neither the array writers nor WriteUnicodeString write a length prefix
 * or terminator, so a reader must learn the count some other way.
 */
using System.IO;
using System.Text;

internal static class BinaryArrayHelper
{
    internal static void WriteInt16Array(short[] value, BinaryWriter writer)
    {
        // A null array writes no bytes at all, which a reader cannot tell apart from an empty
        // array.
        if (value == null)
        {
            return;
        }

        foreach (short val in value)
        {
            writer.Write(val);
        }
    }

    internal static void WriteUInt16Array(ushort[] value, BinaryWriter writer)
    {
        if (value == null)
        {
            return;
        }

        for (int i = 0; i < value.Length; i++)
        {
            writer.Write(value[i]);
        }
    }

    internal static void WriteUInt32Array(BinaryWriter writer, uint[] value)
    {
        if (value != null)
        {
            foreach (uint item in value)
            {
                writer.Write(item);
            }
        }
    }

    internal static void AlignStream(Stream stream, int alignment)
    {
        // Example: position 13 with alignment 4 gives a rest of 1, so the seek moves 3 bytes
        // forward to 16. A position already on a boundary is left as it is.
        int alignmentRest = (int)(stream.Position % alignment);
        if (alignmentRest > 0)
        {
            alignmentRest = alignment - alignmentRest;
            stream.Seek(alignmentRest, SeekOrigin.Current);
        }
    }

    internal static void WriteSingleArray(float[] value, BinaryWriter writer)
    {
        foreach (float val in value)
        {
            writer.Write(val);
        }
    }

    internal static void WriteUnicodeString(string value, BinaryWriter writer)
    {
        byte[] unicode = Encoding.Unicode.GetBytes(value);
        writer.Write(unicode);
    }

    /// <summary>
    /// Stops at the first two-byte zero pair on an even offset. With no terminator, the whole array
    /// is read, and an odd trailing byte is dropped.
    /// </summary>
    internal static string ReadUnicodeString(byte[] value)
    {
        int length = value.Length & ~1;
        for (int i = 0; i < value.Length - 1; i += 2)
        {
            if (value[i] == 0 && value[i + 1] == 0)
            {
                length = i;
                break;
            }
        }

        return Encoding.Unicode.GetString(value, 0, length);
    }

    internal static string ReadUnicodeString(short[] value)
    {
        // Each short is split into its low byte and then its high byte, the order Encoding.Unicode
        // expects; 0x0041 becomes 0x41, 0x00 and decodes to "A". No terminator is searched for, so
        // zero characters stay in the result.
        byte[] buffer = new byte[value.Length << 1];
        for (int i = 0; i < value.Length; i++)
        {
            buffer[i << 1] = (byte)(value[i]);
            buffer[(i << 1) + 1] = (byte)(value[i] >> 8);
        }

        return Encoding.Unicode.GetString(buffer);
    }

}
