/*
 * Reads from a stream opened from a StreamSourceBase, with seek positions measured from a fixed
 * base offset. It reads single bytes, big-endian 16-bit values, big-endian integers of a chosen
 * width, and byte blocks. Disposal closes the stream only when the source says it should.
 */
using System;
using System.IO;

internal sealed class EntryStreamReader :
    IDisposable
{
    private Stream stream;
    private StreamSourceBase source;
    private long baseOffset;

    public EntryStreamReader(StreamSourceBase streamSource, long offset)
    {
        stream = streamSource.OpenStream();
        source = streamSource;
        baseOffset = offset;
        // Starts at baseOffset itself, because SeekTo adds the offset to its argument.
        SeekTo(0);
    }

    public Stream GetStream()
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

    /// <summary>
    /// GetPosition is the stream's absolute position and is not reduced by baseOffset.
    /// </summary>
    public bool IsAtEnd()
    {
        return GetPosition() > GetLength() - 1;
    }

    public void SeekTo(long position)
    {
        stream.Seek(position + baseOffset, SeekOrigin.Begin);
    }

    public byte ReadByteOrThrow()
    {
        var value = stream.ReadByte();
        if (value == -1)
        {
            throw new EndOfStreamException();
        }
        return (byte)value;
    }

    public ushort ReadUInt16BigEndian()
    {
        var buf = new byte[2];
        var read = stream.Read(buf, 0, 2);
        // A read that returns only one byte also throws, because the stream is not read again to
        // fill the second byte.
        if (read == 0 || read < 2)
        {
            throw new EndOfStreamException();
        }
        // The first byte is the high one: bytes 0x12 then 0x34 give 0x1234.
        return (ushort)((buf[0] << 8) + buf[1]);
    }

    public ushort ReadUInt16BigEndianCopy()
    {
        var buf = new byte[2];
        var read = stream.Read(buf, 0, 2);
        if (read == 0 || read < 2)
        {
            throw new EndOfStreamException();
        }
        return (ushort)((buf[0] << 8) + buf[1]);
    }

    public byte ReadByteOrThrowCopy()
    {
        var value = stream.ReadByte();
        if (value == -1)
        {
            throw new EndOfStreamException();
        }
        return (byte)value;
    }

    /// <summary>
    /// Shifts in one byte at a time, most significant first. A count of 3 over bytes 01 02 03 gives
    /// 0x010203, and counts above 4 push the earlier bytes out of the int.
    /// </summary>
    public int ReadBigEndianInt(int byteCount)
    {
        int result = 0;
        while (byteCount-- > 0)
        {
            result <<= 8;
            result |= ReadByteOrThrow();
        }
        return result;
    }

    public byte[] ReadBytes(int count)
    {
        byte[] data = new byte[count];
        int read = GetStream().Read(data, 0, count);
        // A single Read may return fewer bytes than asked, in which case the result is trimmed to
        // the bytes actually read.
        if (read != count)
        {
            var buf = new byte[read];
            Array.Copy(data, buf, read);
            return buf;
        }
        return data;
    }

    void IDisposable.Dispose()
    {
        if (source.ShouldCloseStream())
        {
            stream.Close();
        }
    }
}
