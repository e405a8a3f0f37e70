using System;
using System.IO;

// A binary workbook record: its type and body bytes, written as a 7-bit-encoded type, a 7-bit-encoded body length, then the body.
internal class RecordBase3
{
    protected internal int typeCode;
    protected internal byte[] bodyBytes;

    internal RecordBase3()
    {
    }

    internal RecordBase3(int type)
    {
        typeCode = type;
    }

    internal RecordBase3(int type, int count)
    {
        typeCode = type;
        bodyBytes = BitConverter.GetBytes(count);
    }

    // The files name the type and body under these names too.
    protected internal int RecordType { get { return typeCode; } set { typeCode = value; } }
    protected internal int recordType { get { return typeCode; } set { typeCode = value; } }
    protected internal int MessageType { get { return typeCode; } set { typeCode = value; } }
    protected internal byte[] Data { get { return bodyBytes; } set { bodyBytes = value; } }
    protected internal byte[] data { get { return bodyBytes; } set { bodyBytes = value; } }

    internal void CopyFrom(RecordBase3 source)
    {
        typeCode = source.typeCode;
        bodyBytes = source.bodyBytes == null ? null : (byte[])source.bodyBytes.Clone();
    }

    internal void Write(Stream stream)
    {
        int length = bodyBytes == null ? 0 : bodyBytes.Length;
        WriteHeader(typeCode, length, stream);
        if (length > 0)
            stream.Write(bodyBytes, 0, length);
    }

    internal void cagq(Stream stream)
    {
        Write(stream);
    }

    internal static void cagq(int type, Stream stream)
    {
        WriteHeader(type, 0, stream);
    }

    internal static void cagq(int type, int value, int size, Stream stream)
    {
        WriteHeader(type, size, stream);
        stream.Write(BitConverter.GetBytes(value), 0, size);
    }

    private static void WriteHeader(int type, int length, Stream stream)
    {
        Write7BitValue(type, stream);
        Write7BitValue(length, stream);
    }

    private static void Write7BitValue(int value, Stream stream)
    {
        do
        {
            int b = value & 0x7F;
            value >>= 7;
            stream.WriteByte((byte)(value != 0 ? b | 0x80 : b));
        }
        while (value != 0);
    }
}
