/*
 * Reads big-endian integers, single bytes and byte runs from a stream opened from a StreamSource3.
 * Seeks are measured from a base offset fixed at construction. The constructor seeks to relative
 * offset 0, so reading starts at that base. Position, length and end checks use raw stream values
 * and ignore the base.
 */
using System;
using System.IO;

internal sealed class BinaryStreamReader2 : IDisposable
{
    private Stream _stream;
    private StreamSource3 _source;
    private long _baseOffset;

    public BinaryStreamReader2(StreamSource3 source, long baseOffset)
    {
        _stream = source.OpenStream();
        _source = source;
        _baseOffset = baseOffset;
        SeekToOffset(0L);
    }

    public Stream GetStream()
    {
        return _stream;
    }

    public long GetPosition()
    {
        return _stream.Position;
    }

    public long GetLength()
    {
        return _stream.Length;
    }

    public bool IsAtEnd()
    {
        // True once Position reaches Length, for example position 10 in a 10-byte stream.
        return GetPosition() > GetLength() - 1L;
    }

    public void SeekToOffset(long offset)
    {
        // With base offset 16, SeekToOffset(4) moves to absolute byte 20.
        _stream.Seek(offset + _baseOffset, SeekOrigin.Begin);
    }

    public byte ReadByte()
    {
        int value = _stream.ReadByte();
        if (value == -1)
        {
            throw new EndOfStreamException();
        }
        return (byte)value;
    }

    public ushort ReadUInt16()
    {
        byte[] buffer = new byte[2];
        int read = _stream.Read(buffer, 0, 2);
        if (read == 0 || read < 2)
        {
            throw new EndOfStreamException();
        }
        // The high byte comes first, so bytes 0x12 and 0x34 give 0x1234; the check above makes any
        // short read throw.
        return (ushort)((buffer[0] << 8) + buffer[1]);
    }

    public ushort ReadUInt16Alternate()
    {
        byte[] buffer = new byte[2];
        int read = _stream.Read(buffer, 0, 2);
        if (read == 0 || read < 2)
        {
            throw new EndOfStreamException();
        }
        return (ushort)((buffer[0] << 8) + buffer[1]);
    }

    public byte ReadUnsignedByte()
    {
        int value = _stream.ReadByte();
        if (value == -1)
        {
            throw new EndOfStreamException();
        }
        return (byte)value;
    }

    public int ReadBigEndianInt(int byteCount)
    {
        int result = 0;
        int remaining = byteCount;
        // Bytes 01 02 03 give 0x010203, and a count of 0 returns 0.
        while (remaining-- > 0)
        {
            result <<= 8;
            result |= ReadByte();
        }
        return result;
    }

    public byte[] ReadBytes(int count)
    {
        byte[] buffer = new byte[count];
        int read = GetStream().Read(buffer, 0, count);
        // A short read returns just the bytes that were read, without throwing.
        if (read != count)
        {
            byte[] truncated = new byte[read];
            Array.Copy(buffer, truncated, read);
            return truncated;
        }
        return buffer;
    }

    void IDisposable.Dispose()
    {
        // The stream is closed only when the source reports CanCache.
        if (_source.CanCache())
        {
            _stream.Close();
        }
    }
}
