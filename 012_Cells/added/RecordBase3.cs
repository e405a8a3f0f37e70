using System;
using System.IO;

// A binary workbook record: its type and body bytes, written as a 7-bit-encoded type, a 7-bit-encoded body length, then the body.
internal class RecordBase3
{
    protected internal int cagp;
    protected internal byte[] cago;

    internal RecordBase3()
    {
    }

    internal RecordBase3(int type)
    {
        cagp = type;
    }

    internal RecordBase3(int type, int count)
    {
        cagp = type;
        cago = BitConverter.GetBytes(count);
    }

    // The files name the type and body under these names too.
    protected internal int RecordType { get { return cagp; } set { cagp = value; } }
    protected internal int recordType { get { return cagp; } set { cagp = value; } }
    protected internal int MessageType { get { return cagp; } set { cagp = value; } }
    protected internal byte[] Data { get { return cago; } set { cago = value; } }
    protected internal byte[] data { get { return cago; } set { cago = value; } }

    internal void CopyFrom(RecordBase3 source)
    {
        cagp = source.cagp;
        cago = source.cago == null ? null : (byte[])source.cago.Clone();
    }

    internal void Write(Stream stream)
    {
        int length = cago == null ? 0 : cago.Length;
        WriteHeader(cagp, length, stream);
        if (length > 0)
            stream.Write(cago, 0, length);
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
