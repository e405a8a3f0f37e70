/*
 * Reads and writes a small binary format over BinaryReader and BinaryWriter: a four-byte
 * signature, 16-bit integers, strings with a one-byte length prefix, and byte arrays with a
 * four-byte length prefix. Integers pass through BigEndianConverter2 on both the write and the
 * read side. A string or byte-array field that ends at an odd stream position is followed by one
 * zero byte, so reader and writer must start at the same absolute offset for the padding to line
 * up. Every public method throws ArgumentNullException for a null reader, writer or value.
 */
using System;
using System.IO;
using System.Text;

internal static class BinaryStreamHelper
{
    public static void ValidateSignature(BinaryReader reader)
    {
        if (reader == null)
        {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405851961));
        }
        // Near the end of the stream ReadBytes can return fewer than four bytes. The comparison
        // then fails, and the exception reports the text that was actually read.
        byte[] bytes = reader.ReadBytes(4);
        string @string = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
        if (@string != ResourceStrings.GetString(-1405851958))
        {
            throw new Exception(string.Format(ResourceStrings.GetString(-1405851951), ResourceStrings.GetString(-1405851958), @string));
        }
    }

    public static short ReadInt16(BinaryReader reader)
    {
        if (reader == null)
        {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405852131));
        }
        return BinaryStreamHelper.ReadRawInt16(reader);
    }

    public static string ReadString(BinaryReader reader)
    {
        if (reader == null)
        {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405852128));
        }
        // The length is a single byte, so at most 255 bytes follow, and a zero length yields an
        // empty string.
        byte b = reader.ReadByte();
        byte[] bytes = reader.ReadBytes((int)b);
        string result = ((b > 0) ? Encoding.UTF8.GetString(bytes, 0, bytes.Length) : string.Empty);
        // Padding depends on the absolute position after the text. From an even start, "ab" takes
        // three bytes and one pad byte is skipped, while "abc" takes four bytes and none is
        // skipped.
        BinaryStreamHelper.SkipPadding(reader);
        return result;
    }

    public static byte[] ReadBytes(BinaryReader reader)
    {
        if (reader == null)
        {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405852105));
        }
        // If the decoded length is negative, BinaryReader.ReadBytes throws.
        int num = BinaryStreamHelper.ReadRawInt32(reader);
        byte[] result = reader.ReadBytes(num);
        BinaryStreamHelper.SkipPadding(reader);
        return result;
    }

    public static void WriteSignature(BinaryWriter writer)
    {
        if (writer == null)
        {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405852102));
        }
        writer.Write(Encoding.UTF8.GetBytes(ResourceStrings.GetString(-1405851958)));
    }

    public static void WriteInt16(BinaryWriter writer, short value)
    {
        if (writer == null)
        {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405852095));
        }
        writer.Write(BigEndianConverter2.ToBigEndian(value));
    }

    public static void WriteString(BinaryWriter writer, string value)
    {
        if (writer == null)
        {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405852076));
        }
        if (value == null)
        {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405852069));
        }
        byte[] bytes = Encoding.UTF8.GetBytes(value);
        // UTF-8 encodings longer than 255 bytes are cut at 255 bytes so the length fits the
        // one-byte prefix that ReadString expects.
        int length = Math.Min(bytes.Length, 255);
        writer.Write((byte)length);
        writer.Write(bytes, 0, length);
        BinaryStreamHelper.WritePadding(writer);
    }

    public static void WriteBytes(BinaryWriter writer, byte[] value)
    {
        if (writer == null)
        {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405852050));
        }
        if (value == null)
        {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405852043));
        }
        // The length goes through the same converter that ReadRawInt32 reads with, so ReadBytes
        // recovers it.
        writer.Write(BigEndianConverter2.ToBigEndian(value.Length));
        writer.Write(value);
        BinaryStreamHelper.WritePadding(writer);
    }

    private static short ReadRawInt16(BinaryReader reader)
    {
        return BigEndianConverter2.ReadInt16(reader.ReadBytes(2), 0);
    }

    private static int ReadRawInt32(BinaryReader reader)
    {
        return BigEndianConverter2.ReadInt32(reader.ReadBytes(4), 0);
    }

    private static void SkipPadding(BinaryReader reader)
    {
        if (BinaryStreamHelper.IsOddPosition(reader.BaseStream))
        {
            reader.ReadByte();
        }
    }

    private static void WritePadding(BinaryWriter writer)
    {
        if (BinaryStreamHelper.IsOddPosition(writer.BaseStream))
        {
            writer.Write((byte)0);
        }
    }

    private static bool IsOddPosition(Stream stream)
    {
        // This reads Stream.Position, which throws NotSupportedException on streams that cannot
        // report a position.
        return stream.Position % 2L > 0L;
    }
}
