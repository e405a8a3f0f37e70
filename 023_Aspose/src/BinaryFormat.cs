/*
 * Reads and writes a small binary layout: a four-byte UTF-8 header compared against a looked-up
 * string, 16-bit values, strings with a one-byte length prefix and byte arrays with a four-byte
 * length prefix. After each string or byte array, a zero byte is written or skipped whenever the
 * stream position is odd, so the next field starts on an even offset. Reads must follow the same
 * order as the writes, because nothing in the data marks what kind of field comes next.
 */
using System;
using System.IO;
using System.Text;

static class BinaryFormat
{
    public static void ReadHeader(BinaryReader reader)
    {
        if (reader == null)
        {
            throw new ArgumentNullException(ResourceCache.Lookup(596810972));
        }
        byte[] bytes = reader.ReadBytes(4);
        String header = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
        // A stream with fewer than four bytes left gives a shorter header string, which fails this
        // comparison and throws with both the expected and the found text.
        if (header != ResourceCache.Lookup(596810947))
        {
            throw new Exception(String.Format(ResourceCache.Lookup(596810806), ResourceCache.Lookup(596810947), header));
        }
    }

    public static short ReadInt16(BinaryReader reader)
    {
        if (reader == null)
        {
            throw new ArgumentNullException(ResourceCache.Lookup(596810866));
        }
        // No padding step here, because two bytes leave the position's parity unchanged.
        return ReadRawInt16(reader);
    }

    public static String ReadString(BinaryReader reader)
    {
        if (reader == null)
        {
            throw new ArgumentNullException(ResourceCache.Lookup(596810873));
        }
        byte length = reader.ReadByte();
        byte[] bytes = reader.ReadBytes(length);
        // A zero prefix reads no bytes and returns an empty string.
        String text = length > 0 ? Encoding.UTF8.GetString(bytes, 0, bytes.Length) : String.Empty;
        SkipPadding(reader);
        return text;
    }

    public static byte[] ReadByteArray(BinaryReader reader)
    {
        if (reader == null)
        {
            throw new ArgumentNullException(ResourceCache.Lookup(596810860));
        }
        // The prefix here is a full 32-bit count, unlike the one-byte prefix on strings.
        int length = ReadRawInt32(reader);
        byte[] bytes = reader.ReadBytes(length);
        SkipPadding(reader);
        return bytes;
    }

    public static void WriteHeader(BinaryWriter writer)
    {
        if (writer == null)
        {
            throw new ArgumentNullException(ResourceCache.Lookup(596810835));
        }
        writer.Write(Encoding.UTF8.GetBytes(ResourceCache.Lookup(596810947)));
    }

    public static void WriteInt16(BinaryWriter writer, short value)
    {
        if (writer == null)
        {
            throw new ArgumentNullException(ResourceCache.Lookup(596810822));
        }
        writer.Write(Tp.d(value));
    }

    public static void WriteString(BinaryWriter writer, String value)
    {
        if (writer == null)
        {
            throw new ArgumentNullException(ResourceCache.Lookup(596810829));
        }
        if (value == null)
        {
            throw new ArgumentNullException(ResourceCache.Lookup(596811696));
        }

        byte[] bytes = Encoding.UTF8.GetBytes(value);
        // The one-byte prefix holds at most 255, so longer encoded strings are cut there.
        int length = Math.Min(bytes.Length, 255);
        writer.Write((byte)length);
        writer.Write(bytes, 0, length);
        WritePadding(writer);
    }

    public static void WriteByteArray(BinaryWriter writer, byte[] value)
    {
        if (writer == null)
        {
            throw new ArgumentNullException(ResourceCache.Lookup(596811687));
        }
        if (value == null)
        {
            throw new ArgumentNullException(ResourceCache.Lookup(596811690));
        }
        writer.Write(Tp.d(value.Length));
        writer.Write(value);
        WritePadding(writer);
    }

    private static short ReadRawInt16(BinaryReader reader)
    {
        return Tp.kcx(reader.ReadBytes(2), 0);
    }

    private static int ReadRawInt32(BinaryReader reader)
    {
        return Tp.d(reader.ReadBytes(4), 0);
    }

    private static void SkipPadding(BinaryReader reader)
    {
        // Parity comes from the absolute BaseStream position. For example, a two-byte string
        // written at offset 0 ends at offset 3, so one pad byte follows. Reading must therefore
        // start from the same base offset as writing.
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
        return ((stream.Position % 2) > 0);
    }
}
