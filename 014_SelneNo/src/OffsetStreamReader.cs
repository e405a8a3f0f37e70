/*
 * Reads bytes and big-endian integers from a stream opened from a source, with seeks measured from
 * a base offset. SeekTo is the only offset-relative call, while GetPosition, GetLength and IsAtEnd
 * report the stream's absolute values. Disposal closes the stream only when the source reports
 * that it owns it.
 */
using System;
using System.IO;

internal sealed class OffsetStreamReader : IDisposable
{
    private System.IO.Stream stream;
    private StreamSource2 source;
    private long baseOffset;
    public OffsetStreamReader(StreamSource2 source, long baseOffset)
    {
        stream = source.OpenStream();
        this.source = source;
        this.baseOffset = baseOffset;
        // The reader starts at baseOffset, so SeekTo(0) lands on the section's first byte.
        SeekTo(0);
    }
    public System.IO.Stream GetStream()
    {
        return stream;
    }
    public long GetPosition()
    {
        return stream.Position;
    }
    public long GetLength()
    {
        return stream.Length;
    }
    public bool IsAtEnd()
    {
        // Returns true once the position reaches the length, for example position 10 in a 10-byte
        // stream.
        return GetPosition() > GetLength() - 1;
    }
    public void SeekTo(long position)
    {
        stream.Seek(position + baseOffset, System.IO.SeekOrigin.Begin);
    }
    public byte ReadByteOrThrow()
    {
        int value = stream.ReadByte();
        if (value == -1)
        {
            throw new System.IO.EndOfStreamException();
        }

        return (byte)value;
    }
    public ushort ReadUInt16BigEndian()
    {
        byte[] buffer = new byte[2];
        int read = stream.Read(buffer, 0, buffer.Length);
        // A single Read that returns fewer than 2 bytes throws EndOfStreamException. The bytes 12
        // 34 yield 0x1234.
        if (read == 0 || read < 2)
        {
            throw new System.IO.EndOfStreamException();
        }

        return (ushort)((buffer[0] << 8) + buffer[1]);
    }
    /// <summary>
    /// Behaves exactly like ReadUInt16BigEndian.
    /// </summary>
    public ushort ReadUInt16BigEndianRaw()
    {
        byte[] buffer = new byte[2];
        int read = stream.Read(buffer, 0, buffer.Length);
        if (read == 0 || read < 2)
        {
            throw new System.IO.EndOfStreamException();
        }

        return (ushort)((buffer[0] << 8) + buffer[1]);
    }
    /// <summary>
    /// Behaves exactly like ReadByteOrThrow.
    /// </summary>
    public byte ReadByteChecked()
    {
        int value = stream.ReadByte();
        if (value == -1)
        {
            throw new System.IO.EndOfStreamException();
        }

        return (byte)value;
    }
    public int ReadInteger(int byteCount)
    {
        int result = 0;
        int remaining = byteCount;
        // Bytes accumulate most significant first: count 3 with bytes 01 02 03 gives 0x010203.
        // Count 0 gives 0, and counts above 4 keep only the last four bytes.
        while (remaining-- > 0)
        {
            result <<= 8;
            result |= ReadByteOrThrow();
        }

        return result;
    }
    public byte[] ReadBytes(int count)
    {
        byte[] buffer = new byte[count];

        int read = GetStream().Read(buffer, 0, count);
        // A short read returns a shorter array instead of throwing.
        if (read != count)
        {
            byte[] truncated = new byte[read];
            System.Array.Copy(buffer, truncated, read);
            return truncated;
        }

        return buffer;
    }
    void System.IDisposable.Dispose()
    {
        if (source.OwnsStream())
        {
            stream.Close();
        }
    }
}
