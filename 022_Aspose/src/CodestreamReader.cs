/*
 * Holds the read state kept over a stream: a primary and a secondary buffer, the count of buffered
 * bytes not yet consumed, a read offset and a base offset, a logical position, a bit count and
 * state flags. Most members only get or set these fields. Skip and Seek are instance methods but
 * act on the reader passed in, not on this. Skip consumes buffered bytes before moving the stream,
 * while Seek discards the buffer. Release and Dispose both dispose the underlying stream.
 */
using System;
using System.IO;

internal sealed class CodestreamReader : IDisposable
{
    private Stream _stream;
    private byte[] _secondaryBuffer;
    private byte[] _primaryBuffer;
    /// <summary>
    /// Advances as buffered bytes are skipped and is reset to the base offset once the buffer is
    /// emptied.
    /// </summary>
    private ulong _readOffset;
    private ulong _baseOffset;
    private uint _bufferedBytes;
    /// <summary>
    /// Logical position that Skip advances and Seek sets; it is kept apart from the stream's own
    /// Position.
    /// </summary>
    private long _position;
    private uint _bitCount;
    private BufferFlags _state;

    public ulong GetStreamLength()
    {
        // Without a stream the length is reported as 0.
        if (GetStream() != null)
        {
            return (ulong)GetStream().Length;
        }
        return 0;
    }

    public uint GetBufferedBytes()
    {
        return _bufferedBytes;
    }

    public void SetBufferedBytes(uint value)
    {
        _bufferedBytes = value;
    }

    public long GetPosition()
    {
        return _position;
    }

    public void SetPosition(long value)
    {
        _position = value;
    }

    public uint GetBitCount()
    {
        return _bitCount;
    }

    public void SetBitCount(uint value)
    {
        _bitCount = value;
    }

    public ulong GetReadOffset()
    {
        return _readOffset;
    }

    public void SetReadOffset(ulong value)
    {
        _readOffset = value;
    }

    public ulong GetBaseOffset()
    {
        return _baseOffset;
    }

    public void SetBaseOffset(ulong value)
    {
        _baseOffset = value;
    }

    public byte[] GetPrimaryBuffer()
    {
        return _primaryBuffer;
    }

    public void SetPrimaryBuffer(byte[] value)
    {
        _primaryBuffer = value;
    }

    public byte[] GetSecondaryBuffer()
    {
        return _secondaryBuffer;
    }

    public void SetSecondaryBuffer(byte[] value)
    {
        _secondaryBuffer = value;
    }

    public Stream GetStream()
    {
        return _stream;
    }

    public void SetStream(Stream value)
    {
        _stream = value;
    }

    public BufferFlags GetState()
    {
        return _state;
    }

    public void SetState(BufferFlags value)
    {
        _state = value;
    }

    public void Release()
    {
        Dispose();
    }

    /// <summary>
    /// Moves the stream forward by the given count; returns the count, or -1 without a stream.
    /// </summary>
    public long SkipBytes(long count)
    {
        if (GetStream() != null)
        {
            GetStream().Seek(count, SeekOrigin.Current);
            return count;
        }
        return -1;
    }

    /// <summary>
    /// Moves the stream to the given absolute offset.
    /// </summary>
    public bool SeekTo(long offset)
    {
        if (GetStream() != null)
        {
            GetStream().Seek(offset, SeekOrigin.Begin);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Skips the given number of bytes, first from the buffer and then from the stream.
    /// </summary>
    public long Skip(CodestreamReader reader, long count)
    {
        long skipped = 0;
        long step = 0;
        // The whole skip fits in the buffer. For example, with 100 bytes buffered and count 30,
        // the read offset moves by 30, 70 bytes stay buffered and the position grows by 30.
        if ((long)reader.GetBufferedBytes() >= count)
        {
            reader._readOffset += (ulong)count;
            reader.SetBufferedBytes(reader.GetBufferedBytes() - (uint)count);
            skipped += count;
            reader._position += skipped;
            return skipped;
        }

        // At end of stream only the buffered bytes can be skipped. With 10 buffered and count 30,
        // it returns 10 and empties the buffer.
        if (reader.GetState() == BufferFlags.EndOfStream)
        {
            skipped += reader.GetBufferedBytes();
            reader.SetReadOffset(reader.GetReadOffset() + reader.GetBufferedBytes());
            reader.SetBufferedBytes(0);
            reader.SetPosition(reader.GetPosition() + skipped);
            return skipped;
        }

        long remaining = count;
        // The buffer is drained first, so only the rest of the count is taken from the stream.
        if (reader.GetBufferedBytes() > 0)
        {
            skipped += reader._bufferedBytes;
            reader._readOffset = reader._baseOffset;
            remaining -= reader.GetBufferedBytes();
            reader.SetBufferedBytes(0);
        }

        while (remaining > 0)
        {
            long before = reader._stream.Position;
            step = reader.SkipBytes(remaining);
            long length = reader._stream.Length;
            // Reaching or passing the stream length counts only the bytes up to that length. For
            // example, with stream position 90, length 100 and 20 remaining, 10 are added. The
            // state is then replaced by EndOfStream, which drops any other flags.
            if (before + step >= length)
            {
                skipped += Math.Max(0, length - before);
                reader._state = BufferFlags.EndOfStream;
                reader._position += skipped;
                return skipped;
            }
            // SkipBytes returns the full remaining count, so the loop ends after one pass unless
            // the end branch returns first.
            remaining -= step;
            skipped += step;
        }

        reader._position += skipped;
        return skipped;
    }

    /// <summary>
    /// Drops the buffered data and moves the stream to the given absolute offset.
    /// </summary>
    public bool Seek(CodestreamReader reader, long offset)
    {
        // The secondary buffer becomes the primary one and the buffered data is discarded.
        reader.SetPrimaryBuffer(reader.GetSecondaryBuffer());
        reader._bufferedBytes = 0;
        reader._readOffset = reader._baseOffset;
        if (!reader.SeekTo(offset))
        {
            // Without a stream, the end-of-stream bit is added to the existing flags and the call
            // fails.
            reader.SetState(reader.GetState() | BufferFlags.EndOfStream);
            return false;
        }
        // Only the end-of-stream bit is cleared; other flags are kept.
        reader.SetState(reader.GetState() & ~BufferFlags.EndOfStream);
        reader.SetPosition(offset);
        return true;
    }

    public void Dispose()
    {
        if (GetStream() != null)
        {
            GetStream().Dispose();
        }
    }
}
