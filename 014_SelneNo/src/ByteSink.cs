using System;
using System.IO;

/// <summary>
/// Big endian based stream writer.
/// </summary>
internal sealed class ByteSink : IDisposable
{
    private Stream stream;
    /// <summary>
    /// Defaults to owning the stream; Dispose closes it only when owning.
    /// </summary>
    private bool ownsStream = true;
    /// <summary>
    /// Initializes a new instance of the <see cref="ByteSink"/> class.
    /// </summary>
    /// <param name="stream">The stream.</param>
    public ByteSink(Stream stream)
        : this(stream, true)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ByteSink"/> class.
    /// </summary>
    /// <param name="stream">The stream.</param>
    /// <param name="ownStream">if set to <c>true</c> then will dispose stream on close.</param>
    public ByteSink(Stream stream, bool ownStream)
    {
        this.stream = stream;
        this.ownsStream = ownStream;
    }

    public Stream GetStream()
    {
        return this.stream;
    }

    public long GetPosition()
    {
        return this.stream.Position;
    }

    public void SetPosition(long value)
    {
        this.stream.Position = value;
    }

    public long GetLength()
    {
        return this.stream.Length;
    }

    public bool IsAtEnd()
    {
        // True when Position is at or past Length; an empty stream is at its end immediately.
        return this.GetPosition() > this.GetLength() - 1;
    }

    /// <summary>
    /// Seeks the specified offset.
    /// </summary>
    /// <param name="offset">The offset.</param>
    public void SeekTo(long offset)
    {
        this.stream.Seek(offset, SeekOrigin.Begin);
    }

    /// <summary>
    /// Writes the byte.
    /// </summary>
    /// <param name="value">The byte.</param>
    public void WriteByte(byte value)
    {
        this.stream.WriteByte(value);
    }

    public void WriteUInt8(byte value)
    {
        this.WriteByte(value);
    }

    public void WriteBytes(byte[] buffer)
    {
        this.stream.Write(buffer, 0, buffer.Length);
    }
    public void WriteBytes(byte[] buffer, int count)
    {
        this.stream.Write(buffer, 0, count);
    }

    public int WriteAscii(string text)
    {
        var ba = System.Text.Encoding.ASCII.GetBytes(text);
        this.stream.Write(ba, 0, ba.Length);
        return ba.Length;

    }

    /// <summary>
    /// Encoding.GetEncoding throws for an unknown encoding name.
    /// </summary>
    public int WriteEncoded(string text, string encodingName)
    {
        var ba = System.Text.Encoding.GetEncoding(encodingName).GetBytes(text);
        this.stream.Write(ba, 0, ba.Length);
        return ba.Length;
    }

    /// <summary>
    /// Writes the int16.
    /// </summary>
    /// <param name="value">The int16.</param>
    public int WriteInt16(short value)
    {
        // High byte first, as required for big-endian order.
        this.stream.WriteByte((byte)(value >> 8));
        this.stream.WriteByte((byte)(value >> 0));
        return 2;
    }

    /// <summary>
    /// Writes the unsigned int16.
    /// </summary>
    /// <param name="value">The unsigned int16.</param>
    public int WriteUInt16(ushort value)
    {
        this.stream.WriteByte((byte)(value >> 8));
        this.stream.WriteByte((byte)(value));
        return 2;
    }

    /// <summary>
    /// Writes the int32.
    /// </summary>
    /// <param name="value">The int32.</param>
    public int WriteInt32(int value)
    {
        this.stream.WriteByte((byte)(value >> 24));
        this.stream.WriteByte((byte)(value >> 16));
        this.stream.WriteByte((byte)(value >> 8));
        this.stream.WriteByte((byte)(value >> 0));
        return 4;
    }

    /// <summary>
    /// Writes the unsigned int32.
    /// </summary>
    /// <param name="value">The unsigned int32.</param>
    public int WriteUInt32(uint value)
    {
        this.stream.WriteByte((byte)(value >> 24));
        this.stream.WriteByte((byte)(value >> 16));
        this.stream.WriteByte((byte)(value >> 8));
        this.stream.WriteByte((byte)(value));
        return 4;
    }
    /// <summary>
    /// Writes the unsigned int32.
    /// </summary>
    /// <param name="value">The unsigned int32.</param>
    public int WriteOffset(uint value)
    {
        this.stream.WriteByte((byte)(value >> 24));
        this.stream.WriteByte((byte)(value >> 16));
        this.stream.WriteByte((byte)(value >> 8));
        this.stream.WriteByte((byte)(value));
        return 4;
    }

    /// <summary>
    /// Writes the int64.
    /// </summary>
    /// <param name="value">The int64.</param>
    public int WriteInt64(long value)
    {
        this.stream.WriteByte((byte)((value >> 8 * 7) & 0xFF));
        this.stream.WriteByte((byte)((value >> 8 * 6) & 0xFF));
        this.stream.WriteByte((byte)((value >> 8 * 5) & 0xFF));
        this.stream.WriteByte((byte)((value >> 8 * 4) & 0xFF));
        this.stream.WriteByte((byte)((value >> 8 * 3) & 0xFF));
        this.stream.WriteByte((byte)((value >> 8 * 2) & 0xFF));
        this.stream.WriteByte((byte)((value >> 8 * 1) & 0xFF));
        this.stream.WriteByte((byte)((value >> 8 * 0) & 0xFF));
        return 8;
    }

    public int WriteFixed32(float value)
    {
        // 16.16 fixed point: the integer part truncates toward zero, and then the fraction is
        // scaled by 65536. For example, 1.5 writes 0x0001 0x8000. The return value is 2 even
        // though 4 bytes are written.
        var fx2 = (short)value;
        this.WriteInt16(fx2);
        this.WriteInt16((short)((value - fx2) * 65536));

        return 2;
    }

    public int WriteFixed2Dot14(double value)
    {
        // 2.14 fixed point: 0.5 gives 8192. The return value is 1 even though 2 bytes are written.
        var fx2dot14 = (short)Math.Round((double)value * (1 << 14));

        this.WriteInt16(fx2dot14);
        return 1;
    }

    public int WriteFixed26Dot6(double value)
    {
        // 26.6 fixed point: 1.5 gives 96. The return value is 1 even though 4 bytes are written.
        var fx26dot6 = (int)Math.Round((double)value * (1 << 6));

        this.WriteInt32(fx26dot6);
        return 1;
    }

    internal int WriteMacTimestamp(DateTime value)
    {
        // Seconds counted from 1904-01-01, with the fraction truncated, written as 8 bytes. The
        // value's Kind is not considered.
        var startTime = new DateTime(1904, 1, 1);
        var difference = value - startTime;
        var secs = (double)difference.TotalSeconds;
        this.WriteInt64((long)secs);
        return 8;
    }
    internal int WriteInt16Value(short value)
    {
        return this.WriteInt16(value);
    }

    internal int WriteUInt16Value(ushort value)
    {
        return this.WriteUInt16(value);
    }

    void IDisposable.Dispose()
    {
        if (this.ownsStream)
        {
            // Close disposes the stream; a sink that does not own the stream leaves it open.
            this.stream.Close();
        }
    }
}
