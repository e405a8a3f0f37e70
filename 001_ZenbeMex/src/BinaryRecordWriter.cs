/*
 * Serializes typed records into a BinaryWriter. Each record is a ushort id, then an Int32 byte
 * length, then the value bytes. The bare Write methods emit values with no id or length. The
 * Encoding given at construction serves the string overloads that take none. For example,
 * WriteIntRecord(7, 42) writes 2 + 4 + 4 = 10 bytes.
 */
using System.IO;
using System.Text;

internal sealed class BinaryRecordWriter
{
    private readonly BinaryWriter writer;

    private readonly Encoding encoding;

    internal BinaryRecordWriter(BinaryWriter writer, Encoding encoding)
    {
        this.writer = writer;
        this.encoding = encoding;
    }

    internal Encoding GetEncoding()
    {
        return this.encoding;
    }

    internal void WriteIntRecord(ushort id, int value)
    {
        this.writer.Write(id);
        // The literal 4 is an int, so the length prefix is itself a 4-byte Int32, matching the
        // size of value.
        this.writer.Write(4);
        this.writer.Write(value);
    }

    internal void WriteInt(int value)
    {
        this.writer.Write(value);
    }

    internal void WriteShortRecord(ushort id, short value)
    {
        this.writer.Write(id);
        // The literal 2 is also an int, so this length prefix takes 4 bytes even though the
        // payload is a 2-byte short; the record totals 8 bytes.
        this.writer.Write(2);
        this.writer.Write(value);
    }

    internal void WriteShort(short value)
    {
        this.writer.Write(value);
    }

    internal void WriteUShort(ushort value)
    {
        this.writer.Write(value);
    }

    internal void WriteUInt(uint value)
    {
        this.writer.Write(value);
    }

    internal void WriteBytes(byte[] value)
    {
        this.writer.Write(value);
    }

    internal void WriteStringRecord(ushort id, Encoding encoding, string value)
    {
        // No separate length field follows the id here; the Int32 byte count that WriteString
        // writes directly after the id takes its place.
        this.writer.Write(id);
        this.WriteString(encoding, value);
    }

    internal void WriteStringRecord(ushort id, string value)
    {
        this.WriteStringRecord(id, this.encoding, value);
    }

    internal void WriteString(Encoding encoding, string value)
    {
        // A null string is written as length 0 with no bytes, the same output as an empty string.
        // The count depends on the encoding, so "é" gives 2 in UTF-8.
        byte[] array = (value != null ? encoding.GetBytes(value) : new byte[0]);
        int num = array.Length;
        this.writer.Write(num);
        this.writer.Write(array);
    }

    internal void WriteString(string value)
    {
        this.WriteString(this.encoding, value);
    }
}
