/*
 * Reads little-endian integers, ASCII strings and raw byte blocks straight from the wrapped
 * stream, and each call advances it. ReadInto instead decodes bytes already held in an array.
 */
using System;
using System.Text;
using System.IO;
using ZenviNor.CadFileExtentions.DxfSdkClasses;

internal sealed class BinaryStreamReader5 : IBinaryReader
{
    private readonly Stream stream;
    public BinaryStreamReader5(Stream stream)
    {
        this.stream = stream;
    }

    /// <summary>
    /// Returns true in every case without consulting the stream.
    /// </summary>
    public bool IsEndOfStream()
    {
        return true;
    }

    public byte ReadByte()
    {
        // At end of stream Stream.ReadByte returns -1, which the cast turns into 255.
        return (byte)stream.ReadByte();
    }

    public int ReadInt16()
    {
        byte[] buffer = new byte[2];
        stream.Read(buffer, 0, 2);
        // Little-endian: bytes 0x34, 0x12 give (0x12 << 8) + 0x34 = 0x1234.
        return (buffer[1] << 8) + buffer[0];
    }

    public int GetPosition()
    {
        byte[] buffer = new byte[4];
        stream.Read(buffer, 0, 4);
        // Consumes four bytes and assembles them little-endian; it does not query Stream.Position.
        return (buffer[3] << 24) + (buffer[2] << 16) + (buffer[1] << 8) + buffer[0];
    }

    public int ReadInto(byte[] data, int size)
    {
        int result;
        if (size == 2)
        {
            // Size 2 takes bytes 2 and 3, so data ending 0x34, 0x12 yields 0x1234; any other size
            // combines all four bytes little-endian.
            result = (data[3] << 8) + data[2];
        }
        else
        {
            result = (data[3] << 24) + (data[2] << 16) + (data[1] << 8) + data[0];
        }
        return result;
    }

    public string ReadString(int length)
    {
        byte[] buffer = new byte[length];
        stream.Read(buffer, 0, length);
        // Every NUL character is removed, not only trailing padding.
        return System.Text.Encoding.ASCII.GetString(buffer, 0, buffer.Length).Replace("\0", string.Empty);
    }

    public byte[] ReadBytes(int length)
    {
        byte[] buffer = new byte[length];
        stream.Read(buffer, 0, length);
        return buffer;
    }

    public byte[] ReadHighBytes(int length)
    {
        // An odd length still consumes that many bytes and then returns null.
        if ((length & 1) != 0)
        {
            ReadString(length);
            return null;
        }
        length /= 2;
        byte[] buffer = new byte[length];
        for (int i = 0; i < length; i++)
        {
            // Keeps only the high byte of each little-endian pair: bytes 0x00, 0x41 give 0x4100 >>
            // 8 = 0x41.
            buffer[i] = Convert.ToByte(ReadInt16() >> 8);
        }
        return buffer;
    }
}
