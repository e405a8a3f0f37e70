/*
 * Writes values to a wrapped Stream in big-endian order, most significant byte first, along with
 * ASCII or named-encoding strings and fixed-point numbers built on the integer writers. Each write
 * goes straight to the stream at its current position, so callers can use SetPosition or Seek to
 * go back and patch bytes written earlier. Most int-returning writers report the number of bytes
 * they wrote. Disposing closes the stream only when ownsStream was set at construction.
 */
using System;
using System.IO;
using System.Text;

#nullable enable

internal sealed class BinaryStreamWriter : IDisposable
{
    private Stream stream;

    /// <summary>
    /// When true, disposing this writer closes the stream; when false, the caller stays responsible
    /// for it.
    /// </summary>
    private bool ownsStream;

    public BinaryStreamWriter(Stream stream, bool ownsStream)
    {
        this.stream = stream;
        this.ownsStream = ownsStream;
    }

    public long GetPosition()
    {
        return stream.Position;
    }

    public void SetPosition(long value)
    {
       stream.Position = value;
    }

    public long GetLength()
    {
        return stream.Length;
    }

    public bool IsAtEnd()
    {
        // The test position > length - 1 is the same as position >= length. On an empty stream 0 >
        // -1 holds, so a new empty stream counts as at end straight away.
        return (GetPosition() > GetLength() - 1L);
    }

    public void Seek(long position)
    {
        stream.Seek(position, SeekOrigin.Begin);
    }

    public void WriteByte(byte b)
    {
        stream.WriteByte(b);
    }

    public void WriteUnsignedByte(byte b)
    {
        WriteByte(b);
    }

    public void WriteBytes(byte[] bytes)
    {
        stream.Write(bytes, 0, bytes.Length);
    }

    public void WriteByteRange(byte[] bytes, int length)
    {
        // Writes only the first length bytes, so a reused buffer larger than its data can be
        // passed. A length past the array end makes Stream.Write throw.
        stream.Write(bytes, 0, length);
    }

    public int WriteAscii(string str)
    {
        // Encoding.ASCII turns each character outside ASCII into '?', one byte per character, so
        // the count returned equals str.Length.
        byte[] bytes = Encoding.ASCII.GetBytes(str);
        stream.Write(bytes, 0, bytes.Length);
        return bytes.Length;
    }

    public int WriteEncoded(string str, string encoding)
    {
        // The encoding name is looked up on every call, and an unknown name throws. The count is
        // in bytes, which can exceed the character count for multi-byte encodings.
        byte[] bytes = Encoding.GetEncoding(encoding).GetBytes(str);
        stream.Write(bytes, 0, bytes.Length);
        return bytes.Length;
    }

    public int WriteInt16(short value)
    {
        // High byte first: -2 is 0xFFFE and goes out as FF then FE. Each byte cast keeps only the
        // low eight bits of its shift.
        stream.WriteByte((byte) (value >> 8));
        stream.WriteByte((byte) value);
        return 2;
    }

    public int WriteUInt16(ushort value)
    {
        stream.WriteByte((byte) (value >> 8));
        stream.WriteByte((byte) value);
        return 2;
    }

    public int WriteInt32(int value)
    {
        // For example, 0x01020304 is written as 01, 02, 03, 04.
        stream.WriteByte((byte) (value >> 24));
        stream.WriteByte((byte) (value >> 16));
        stream.WriteByte((byte) (value >> 8));
        stream.WriteByte((byte) value);
        return 4;
    }

    public int WriteUInt32(uint value)
    {
        stream.WriteByte((byte) (value >> 24));
        stream.WriteByte((byte) (value >> 16));
        stream.WriteByte((byte) (value >> 8));
        stream.WriteByte((byte) value);
        return 4;
    }

    public int WriteUInt32Raw(uint value)
    {
        // Produces the same bytes as WriteUInt32.
        stream.WriteByte((byte) (value >> 24));
        stream.WriteByte((byte) (value >> 16));
        stream.WriteByte((byte) (value >> 8));
        stream.WriteByte((byte) value);
        return 4;
    }

    public int WriteInt64(long value)
    {
        stream.WriteByte((byte) (value >> 56));
        stream.WriteByte((byte) (value >> 48));
        stream.WriteByte((byte) (value >> 40));
        stream.WriteByte((byte) (value >> 32));
        stream.WriteByte((byte) (value >> 24));
        stream.WriteByte((byte) (value >> 16));
        stream.WriteByte((byte) (value >> 8));
        stream.WriteByte((byte)value);
        return 8;
    }

    /// <summary>
    /// Writes the whole part, then the fraction times 65536, as two 16-bit values. For example, 1.5
    /// becomes 0x0001 and 0x8000. The whole part is rounded down, so the fraction is never negative.
    /// </summary>
    public int WriteFixed16Dot16(float value)
    {
        short num = (short)Math.Floor(value);
        WriteInt16(num);
        // For example, -1.5 becomes -2 and 0x8000.
        WriteUInt16((ushort)((value - num) * 65536.0));
        return 2;
    }

    public int WriteF2Dot14(double value)
    {
        // Scales by 16384 (2^14) and rounds to nearest. For example, 1.5 gives 24576, written as
        // 0x6000.
        WriteInt16((short)Math.Round(value * 16384.0));
        return 1;
    }

    public int WriteFixed26Dot6(double value)
    {
        // Scales by 64 so the low six bits hold the fraction; 2.5 gives 160. Math.Round sends
        // exact halves to the even neighbour.
        WriteInt32((int)Math.Round(value * 64.0));
        return 1;
    }

    internal  int WriteMacDate(DateTime date)
    {
        DateTime origin = new DateTime(1904, 1, 1);
        // TotalSeconds is cast to long, which drops any fraction. The result goes out as eight
        // big-endian bytes, and a date before the origin gives a negative count.
        TimeSpan secondsFrom1904 = date - origin;
        WriteInt64((long)secondsFrom1904.TotalSeconds);
        return 8;
    }

    internal  int WriteShort(short @short)
    {
        return WriteInt16(@short);
    }

    internal int WriteUShort(ushort @ushort)
    {
        return WriteUInt16(@ushort);
    }

    void IDisposable.Dispose()
    {
        // Without ownership, the stream stays open and usable after this writer is disposed.
        if (ownsStream)
        {
            stream.Close();
        }
    }
}
