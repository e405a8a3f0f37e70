/*
 * Static helpers for binary encoding: writing arrays of 16-bit, 32-bit and float values one
 * element at a time through a BinaryWriter, moving a stream forward to an alignment boundary, and
 * converting between strings and UTF-16 little-endian bytes. The writers add no length prefix or
 * terminator, so a reader must already know the element count.
 */
using System.IO;
using System.Text;
static class BinaryHelpers2
{
    internal static void WriteInt16Array(short[] values, BinaryWriter writer)
    {
        // A null array writes nothing; the UInt16 and UInt32 writers below treat null the same
        // way.
        if (values == null) 
        {
            return;
        }
        foreach (short value in values) 
        {
            writer.Write(value);
        }
    }
    internal static void WriteUInt16Array(ushort[] values, BinaryWriter writer)
    {
        if (values == null) 
        {
            return;
        }
        for (int i = 0; i < values.Length; i++) 
        {
            writer.Write(values[i]);
        }
    }
    internal static void WriteUInt32Array(BinaryWriter writer, uint[] values)
    {
        if (values != null) 
        {
            foreach (uint value in values) 
            {
                writer.Write(value);
            }
        }
    }
    internal static void AlignStream(Stream stream, int alignment)
    {
        // Only moves the position and writes nothing; e.g. position 10 with alignment 4 gives
        // remainder 2 and a seek of 2 to reach 12, while position 12 stays where it is.
        int padding = (int)(stream.Position % alignment);
        if (padding > 0) 
        {
            padding = alignment - padding;
            stream.Seek(padding, SeekOrigin.Current);
        }
    }
    internal static void WriteSingleArray(float[] values, BinaryWriter writer)
    {
        foreach (float value in values) 
        {
            writer.Write(value);
        }
    }
    internal static void WriteUnicodeString(string text, BinaryWriter writer)
    {
        // Encodes as UTF-16 little-endian, with no length prefix and no terminating zero.
        byte[] bytes = Encoding.Unicode.GetBytes(text);
        writer.Write(bytes);
    }
    /// <summary>
    /// Stops at the first 16-bit zero found at an even offset. With none, the whole buffer is read,
    /// and an odd trailing byte is ignored.
    /// </summary>
    internal static string ReadUnicodeString(byte[] bytes)
    {
        int length = bytes.Length & ~1;
        // The bound Length - 1 keeps bytes[i + 1] inside the array.
        for (int i = 0; i < bytes.Length - 1; i += 2) 
        {
            if (bytes[i] == 0 && bytes[i + 1] == 0) 
            {
                length = i;
                break;
            }
        }
        return Encoding.Unicode.GetString(bytes, 0, length);
    }
    internal static string ToUnicodeString(short[] chars)
    {
        // Each short becomes two bytes, low byte first, which is the order Encoding.Unicode reads;
        // e.g. 0x0041 becomes 0x41, 0x00 and decodes to 'A'.
        byte[] bytes = new byte[chars.Length << 1];
        for (int i = 0; i < chars.Length; i++) 
        {
            bytes[i << 1] = (byte)chars[i];
            bytes[(i << 1) + 1] = (byte)(chars[i] >> 8);
        }
        return Encoding.Unicode.GetString(bytes);
    }
}
