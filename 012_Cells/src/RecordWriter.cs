/*
 * Assembles one record at a time in a buffer with a four-byte header (two bytes of id, two of
 * length) followed by the body. Call WriteHeaderId first, then the body writes that advance
 * position, then FinishRecord, which fills in the length and sends header and body to the stream.
 */
using System;

internal sealed class RecordWriter
{
    private OutputStream stream;

    private byte[] buffer;

    private int position;

    private byte[] zeros;

    internal RecordWriter(OutputStream stream, int size)
    {
        // The four extra bytes hold the header, so size is the largest body the buffer accepts.
        buffer = new byte[size + 4];
        position = 0;
        zeros = new byte[8];
        this.stream = stream;
    }

    internal void WriteHeaderId(int id)
    {
        buffer[0] = (byte)id;
        buffer[1] = (byte)(id >> 8);
        position = 4;
    }

    internal void FinishRecord()
    {
        // After a header, WriteInteger(5, 2) and WriteDouble, position is 14 and the length
        // written is 10.
        int length = position - 4;
        buffer[2] = (byte)length;
        buffer[3] = (byte)(length >> 8);
        stream.Write(buffer, 0, position);
    }

    internal void WriteRange(CellAreaBounds range)
    {
        WriteInteger(range.FirstRow, 2);
        WriteInteger(range.LastRow, 2);
        WriteInteger(range.FirstColumn, 2);
        WriteInteger(range.LastColumn, 2);
    }

    internal void WritePadding(int count)
    {
        // The zero source has eight bytes, so count can be at most 8.
        Array.Copy(zeros, 0, buffer, position, count);
        position += count;
    }

    internal void WriteInteger(int value, int size)
    {
        Array.Copy(BitConverter.GetBytes(value), 0, buffer, position, size);
        position += size;
    }

    internal void WriteDouble(double value)
    {
        Array.Copy(BitConverter.GetBytes(value), 0, buffer, position, 8);
        position += 8;
    }

    internal void WriteBytes(byte[] bytes)
    {
        Array.Copy(bytes, 0, buffer, position, bytes.Length);
        position += bytes.Length;
    }

    internal void WriteBytesDirect(byte[] bytes)
    {
        // Bypasses the buffer and goes straight to the stream, so these bytes land ahead of any
        // record still being assembled.
        stream.Write(bytes);
    }

    internal void WriteByte(byte value)
    {
        buffer[position] = value;
        position++;
    }

    internal int WriteString(string value)
    {
        int count = TextEncoder.Encode(buffer, position, value);
        position += count;
        return count;
    }
}
