/*
 * Reads and writes a small binary framing: a four-byte signature checked against a string-table
 * entry, 16- and 32-bit integers handled through the big-endian helpers, length-prefixed strings
 * and length-prefixed byte arrays. After each string and byte array, a pad byte is added so that
 * the next field starts at an even stream position, and the reader skips that same byte. Reads
 * must therefore mirror writes in the same order and from the same starting parity. Padding
 * depends on BaseStream.Position, so the underlying stream must report its position.
 */
using System;
using System.IO;
using System.Text;

internal static class BinaryIoHelper
{
    public static void ReadSignature(BinaryReader stream)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522754589));
        }

        // BinaryReader.ReadBytes returns fewer than four bytes at the end of the stream; the
        // decoded text then differs from the expected signature and the exception below is thrown.
        byte[] bytes = stream.ReadBytes(4);
        string value = Encoding.UTF8.GetString(bytes, 0, bytes.Length);

        if (value != StringTable.GetString(1522754566))
        {
            throw new Exception(string.Format(StringTable.GetString(1522754571), StringTable.GetString(1522754566), value));
        }
    }

    public static short ReadInt16(BinaryReader stream)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522754743));
        }

        return ReadBigEndianInt16(stream);
    }

    public static string ReadPascalString(BinaryReader stream)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522754744));
        }

        // A single length byte limits the string to 255 UTF-8 bytes. For example, "ab" read from
        // position 0 covers 1 + 2 = 3 bytes, so one pad byte is skipped to reach position 4.
        byte length = stream.ReadByte();
        byte[] bytes = stream.ReadBytes(length);
        string result = length > 0 ? Encoding.UTF8.GetString(bytes, 0, bytes.Length) : string.Empty;
        SkipPadding(stream);
        return result;
    }

    public static byte[] ReadByteArray(BinaryReader stream)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522754733));
        }

        // The 32-bit length prefix is read first and then exactly that many bytes; a zero length
        // yields an empty array, though a pad byte may still follow.
        int length = ReadBigEndianInt32(stream);
        byte[] result = stream.ReadBytes(length);
        SkipPadding(stream);
        return result;
    }

    public static void WriteSignature(BinaryWriter stream)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522754710));
        }

        // Writes the same string-table entry that ReadSignature compares against, so both sides
        // stay in step.
        stream.Write(Encoding.UTF8.GetBytes(StringTable.GetString(1522754566)));
    }

    public static void WriteInt16(BinaryWriter stream, short value)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522754715));
        }

        stream.Write(BigEndianConverter2.GetBigEndianBytes(value));
    }

    public static void WritePascalString(BinaryWriter stream, string value)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522754700));
        }

        if (value == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522755441));
        }

        byte[] bytes = Encoding.UTF8.GetBytes(value);
        // UTF-8 byte counts above 255 are cut to 255, the most the one-byte prefix holds.
        int length = Math.Min(bytes.Length, 255);
        // The prefix is the truncated count, so a reader takes back exactly the bytes written
        // here.
        stream.Write((byte)length);
        stream.Write(bytes, 0, length);
        WritePadding(stream);
    }

    public static void WriteByteArray(BinaryWriter stream, byte[] bytes)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522755450));
        }

        if (bytes == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522755439));
        }

        // The length prefix precedes the data. A zero-length array still writes its prefix and
        // possibly a pad byte.
        stream.Write(BigEndianConverter2.GetBigEndianBytes(bytes.Length));
        stream.Write(bytes);
        WritePadding(stream);
    }

    private static short ReadBigEndianInt16(BinaryReader stream)
    {
        return BigEndianConverter2.ReadInt16BigEndian(stream.ReadBytes(2), 0);
    }

    private static int ReadBigEndianInt32(BinaryReader stream)
    {
        return BigEndianConverter2.ReadInt32BigEndian(stream.ReadBytes(4), 0);
    }

    private static void SkipPadding(BinaryReader reader)
    {
        if (IsOddPosition(reader.BaseStream))
        {
            reader.ReadByte();
        }
    }

    private static void WritePadding(BinaryWriter writer)
    {
        if (IsOddPosition(writer.BaseStream))
        {
            writer.Write((byte)0);
        }
    }

    private static bool IsOddPosition(Stream stream)
    {
        // The check is true for odd non-negative positions. For example, after a 3-byte string
        // written at offset 0 the position is 3, so one byte is written or skipped.
        return stream.Position % 2 > 0;
    }
}
