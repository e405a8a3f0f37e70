/*
 * Reads little-endian integers, ASCII strings and word-packed bytes. Every stream read goes
 * through ReadFully, so a short stream gives zero-filled values instead of an exception.
 */
using System;
using System.Text;

internal sealed class ByteReader : BinaryReaderBase
{
    public override bool IsLittleEndian => true;

    public override int ReadUInt16()
    {
        var buffer = ReadFully(2);
        byte[] _buffer = buffer;
        int num = (_buffer[1] << 8) + _buffer[0];
        return num;
    }

    public override int ReadInt32()
    {
        var buffer = ReadFully(4);
        byte[] _buffer = buffer;
        int num = (_buffer[3] << 24) + (_buffer[2] << 16) + (_buffer[1] << 8) + _buffer[0];
        return num;
    }

    public override int ToInt32(byte[] data, int start)
    {
        int value;
        // With start 2 the result is the 16-bit little-endian value of data[2] and data[3]. Any
        // other start reads data[0] to data[3], so start is not used as an offset there.
        if (start == 2)
        {
            value = (data[3] << 8) + data[2];
        }
        else
        {
            value = (data[3] << 24) + (data[2] << 16) + (data[1] << 8) + data[0];
        }
        return value;
    }

    public override string ReadString(int length)
    {
        byte[] buffer = ReadFully(length);
        // NUL characters are removed anywhere in the string, not only as trailing padding.
        return Encoding.ASCII.GetString(buffer, 0, buffer.Length).Replace("\0", string.Empty);
    }

    public override byte[] ReadWordBytes(int length)
    {
        // An odd length still consumes its bytes, keeping the stream position in step, but the
        // method returns null.
        if ((length & 1) != 0)
        {
            ReadString(length);
            return null;
        }

        length /= 2;
        var data = new byte[length];

        for (int i = 0; i < length; i++)
        {
            // Keeps the high byte of each little-endian word, which is the second byte of each
            // pair: bytes 0x12 0x34 read as 0x3412 and give 0x34.
            data[i] = Convert.ToByte(ReadUInt16() >> 8);
        }

        return data;
    }

    private byte[] ReadFully(int length)
    {
        byte[] buffer = new byte[length];
        // At end of stream the missing bytes stay zero.
        int total = 0, read;
        // Loops because Read may return fewer bytes than asked for, and stops once Read returns 0.
        while (total < length && (read = bsAAM4kQS8mYxQXhjOWe2hEkJ1I0BE().Read(buffer, total, length - total)) > 0)
        {
            total += read;
        }
        return buffer;
    }
}
