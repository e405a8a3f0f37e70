/*
 * Writes values to a wrapped Stream with the most significant byte first: raw bytes, ASCII or
 * named-encoding text, signed and unsigned integers, three fixed-point formats and a
 * seconds-since-epoch date. The integer, text and date writers return how many bytes they wrote.
 * The position, length and seek calls act on the stream directly, so they share one cursor with
 * the writes. Disposing closes the stream only when closeOnDispose is true, which the one-argument
 * constructor sets.
 */
using System;
using System.IO;
using System.Text;

internal sealed class BinaryStreamWriter : IDisposable
{
    private Stream stream;

    /// <summary>
    /// When false, Dispose leaves the stream open so the caller keeps owning it.
    /// </summary>
    private bool closeOnDispose;

    public BinaryStreamWriter(Stream stream)
        : this(stream, closeOnDispose: true)
    {
    }

    public BinaryStreamWriter(Stream stream, bool closeOnDispose)
    {
        this.stream = stream;
        this.closeOnDispose = closeOnDispose;
    }

    public long GetPosition()
    {
        return stream.Position;
    }

    public void SetPosition(long position)
    {
        stream.Position = position;
    }

    public long GetLength()
    {
        return stream.Length;
    }

    public bool IsAtEnd()
    {
        // True once the position has reached the length: length 10 and position 10 give 10 > 9,
        // and an empty stream of length 0 gives 0 > -1, so it is at its end.
        return GetPosition() > GetLength() - 1;
    }

    public void Seek(long offset)
    {
        // Always measured from the start, so this has the same effect as SetPosition.
        stream.Seek(offset, SeekOrigin.Begin);
    }

    public void WriteByte(byte value)
    {
        stream.WriteByte(value);
    }

    public void WriteOctet(byte value)
    {
        WriteByte(value);
    }

    public void WriteBytes(byte[] buffer)
    {
        stream.Write(buffer, 0, buffer.Length);
    }

    public void WriteBytesCount(byte[] buffer, int count)
    {
        // Writes the first count bytes of the buffer; Stream.Write throws if count exceeds
        // buffer.Length.
        stream.Write(buffer, 0, count);
    }

    public int WriteAscii(string text)
    {
        // Encoding.ASCII turns each character outside ASCII into '?', so such text does not read
        // back unchanged.
        byte[] bytes = Encoding.ASCII.GetBytes(text);
        stream.Write(bytes, 0, bytes.Length);
        return bytes.Length;
    }

    public int WriteEncodedString(string text, string encodingName)
    {
        // GetEncoding throws for an unknown name; with multi-byte encodings the returned byte
        // count can exceed the character count.
        byte[] bytes = Encoding.GetEncoding(encodingName).GetBytes(text);
        stream.Write(bytes, 0, bytes.Length);
        return bytes.Length;
    }

    public int WriteInt16(short value)
    {
        // The byte cast keeps the low 8 bits, so 0x1234 writes 0x12 then 0x34.
        stream.WriteByte((byte)(value >> 8));
        stream.WriteByte((byte)value);
        return 2;
    }

    public int WriteUInt16(ushort value)
    {
        stream.WriteByte((byte)(value >> 8));
        stream.WriteByte((byte)value);
        return 2;
    }

    public int WriteInt32(int value)
    {
        // Right shift on int keeps the sign, but each cast keeps only the low byte, so -1 writes
        // FF FF FF FF and 0x01020304 writes 01 02 03 04.
        stream.WriteByte((byte)(value >> 24));
        stream.WriteByte((byte)(value >> 16));
        stream.WriteByte((byte)(value >> 8));
        stream.WriteByte((byte)value);
        return 4;
    }

    public int WriteUInt32(uint value)
    {
        stream.WriteByte((byte)(value >> 24));
        stream.WriteByte((byte)(value >> 16));
        stream.WriteByte((byte)(value >> 8));
        stream.WriteByte((byte)value);
        return 4;
    }

    public int WriteUInt32Alt(uint value)
    {
        stream.WriteByte((byte)(value >> 24));
        stream.WriteByte((byte)(value >> 16));
        stream.WriteByte((byte)(value >> 8));
        stream.WriteByte((byte)value);
        return 4;
    }

    public int WriteInt64(long value)
    {
        stream.WriteByte((byte)(value >> 56));
        stream.WriteByte((byte)(value >> 48));
        stream.WriteByte((byte)(value >> 40));
        stream.WriteByte((byte)(value >> 32));
        stream.WriteByte((byte)(value >> 24));
        stream.WriteByte((byte)(value >> 16));
        stream.WriteByte((byte)(value >> 8));
        stream.WriteByte((byte)value);
        return 8;
    }

    public int WriteFixed1616(float value)
    {
        // The integer part is the floor, so the fraction stays in [0, 1): 1.25 writes 0x0001 then
        // 0.25 × 65536 = 0x4000, and -1.5 writes -2 then 0.5 × 65536 = 0x8000.
        WriteInt16((short)Math.Floor(value));
        WriteUInt16((ushort)((value - (float)Math.Floor(value)) * 65536f));
        return 2;
    }

    public int WriteFixed214(double value)
    {
        // Scales by 2^14 and rounds with Math.Round's default to-even mode, so 0.5 becomes 8192
        // (0x2000), stored as two bytes.
        WriteInt16((short)Math.Round(value * 16384.0));
        return 1;
    }

    public int WriteFixed266(double value)
    {
        // Scales by 2^6 into a 32-bit value, so 1.5 becomes 96.
        WriteInt32((int)Math.Round(value * 64.0));
        return 1;
    }

    internal int WriteMacDate(DateTime value)
    {
        DateTime dateTime = new DateTime(1904, 1, 1);
        // Whole seconds since the epoch built above, truncated toward zero by the long cast;
        // earlier dates give negative values.
        TimeSpan timeSpan = value - dateTime;
        double totalSeconds = timeSpan.TotalSeconds;
        WriteInt64((long)totalSeconds);
        return 8;
    }

    internal int WriteInt16Alias(short value)
    {
        return WriteInt16(value);
    }

    internal int WriteUInt16Alias(ushort value)
    {
        return WriteUInt16(value);
    }

    /// <summary>
    /// An explicit implementation, so it is reached only through an IDisposable reference or a
    /// using statement.
    /// </summary>
    void IDisposable.Dispose()
    {
        if (closeOnDispose)
        {
            stream.Close();
        }
    }
}
