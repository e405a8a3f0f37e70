/*
 * Wraps a Stream with a byte buffer and tracks the buffer's unread count, its current and start
 * offsets, a logical position and a set of StreamState3 flags. Plain accessors expose each field.
 * SkipBytes and SeekAbsolute move the underlying stream and signal a missing stream with -1 or
 * false. FillFromSource advances a reader by a byte count: it consumes buffered bytes first, then
 * seeks the stream, and marks EOFB when the end is reached. RewindTo drops buffered data and seeks
 * to an absolute offset, setting or clearing EOFB from the seek result.
 */
using System;
using System.IO;

/// <summary>
/// Represents tiff ccitt decoder data.
/// </summary>
internal sealed class BufferedStreamReader : IDisposable
{
    #region Fields

    private Stream _stream;
    /// <summary>
    /// Buffer kept aside so that RewindTo can make it the active buffer again.
    /// </summary>
    private byte[] _savedBuffer;
    private byte[] _buffer;
    private ulong _byteOffset;
    private ulong _startOffset;
    /// <summary>
    /// Number of unread bytes left in the active buffer; FillFromSource consumes these before it
    /// touches the stream.
    /// </summary>
    private uint _bufferRemaining;
    /// <summary>
    /// Logical read position. It is kept by hand, so it moves only through FillFromSource, RewindTo
    /// and SetPosition, not through direct stream seeks.
    /// </summary>
    private long _position;
    private uint _flags;
    private StreamState3 _state;
    #endregion

    #region Methods
    /// <summary>
    /// Returns 0 when no stream is attached, so an empty stream and a missing one look the same.
    /// </summary>
    public ulong GetStreamLength()
    {
        if (GetStream() != null)
        {
            return (ulong)GetStream().Length;
        }

        return 0;
    }

    public uint GetBufferRemaining()
    {
        return _bufferRemaining;
    }

    public void SetBufferRemaining(uint value)
    {
        _bufferRemaining = value;
    }

    public long GetPosition()
    {
        return _position;
    }

    public void SetPosition(long value)
    {
        _position = value;
    }

    public uint GetFlags()
    {
        return _flags;
    }

    public void SetFlags(uint value)
    {
        _flags = value;
    }

    public ulong GetByteOffset()
    {
        return _byteOffset;
    }

    public void SetByteOffset(ulong value)
    {
        _byteOffset = value;
    }

    public ulong GetStartOffset()
    {
        return _startOffset;
    }

    public void SetStartOffset(ulong value)
    {
        _startOffset = value;
    }

    public byte[] GetBuffer()
    {
        return _buffer;
    }

    public void SetBuffer(byte[] value)
    {
        _buffer = value;
    }

    public byte[] GetSavedBuffer()
    {
        return _savedBuffer;
    }

    public void SetSavedBuffer(byte[] value)
    {
        _savedBuffer = value;
    }

    public Stream GetStream()
    {
        return _stream;
    }

    public void SetStream(Stream value)
    {
        _stream = value;
    }

    public StreamState3 GetState()
    {
        return _state;
    }

    public void SetState(StreamState3 value)
    {
        _state = value;
    }

    public void ReleaseResources()
    {
        Dispose();
    }

    /// <summary>
    /// Seeks relative to the stream's current position and returns the requested count, not a
    /// measured one. -1 means no stream is attached.
    /// </summary>
    public long SkipBytes(long bytesToSkip)
    {
        if (GetStream() != null)
        {
            GetStream().Seek(bytesToSkip, SeekOrigin.Current);
            return bytesToSkip;
        }

        return -1;
    }

    public bool SeekAbsolute(long newOffset)
    {
        if (GetStream() != null)
        {
            GetStream().Seek(newOffset, SeekOrigin.Begin);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Works on the reader passed in, not on this instance. Example: 10 bytes buffered and a skip
    /// of 4 moves the byte offset and position by 4, leaves 6 buffered and returns 4.
    /// </summary>
    public long FillFromSource(BufferedStreamReader reader, long bytesToSkip)
    {
        long skippedBytes = 0;

        if (reader.GetBufferRemaining() >= bytesToSkip)
        {
            reader._byteOffset += (ulong)bytesToSkip;
            reader.SetBufferRemaining(reader.GetBufferRemaining() - (uint)bytesToSkip);
            skippedBytes += bytesToSkip;
            reader._position += skippedBytes;
            return skippedBytes;
        }

        // Once EOFB is set, only what is still buffered can be consumed. For example, 3 buffered
        // bytes and a request for 10 return 3.
        if (reader.GetState() == StreamState3.EOFB)
        {
            skippedBytes += reader.GetBufferRemaining();
            reader.SetByteOffset(reader.GetByteOffset() + reader.GetBufferRemaining());
            reader.SetBufferRemaining(0);
            reader.SetPosition(reader.GetPosition() + skippedBytes);
            return skippedBytes;
        }

        long remainingToSkip = bytesToSkip;
        // The buffer is drained whole, and the byte offset goes back to the start offset because
        // no buffered data remains.
        if (reader.GetBufferRemaining() > 0)
        {
            skippedBytes += reader._bufferRemaining;
            reader._byteOffset = reader._startOffset;
            remainingToSkip -= reader.GetBufferRemaining();
            reader.SetBufferRemaining(0);
        }

        // Example: stream length 100, position 90, 20 bytes still to skip. The seek lands at 110,
        // and since 90 + 20 >= 100 only 10 bytes are counted. The state is then replaced by EOFB
        // alone, dropping any other flags.
        while (remainingToSkip > 0)
        {
            long before = reader._stream.Position;
            long currentSkipped = reader.SkipBytes(remainingToSkip);
            long length = reader._stream.Length;
            // A skip that reaches the end of the stream sets EOFB. Only the bytes up to the end
            // are added to the position.
            if (before + currentSkipped >= length)
            {
                skippedBytes += Math.Max(0, length - before);
                reader._state = StreamState3.EOFB;
                reader._position += skippedBytes;
                return skippedBytes;
            }

            remainingToSkip -= currentSkipped;
            skippedBytes += currentSkipped;
        }

        reader._position += skippedBytes;
        return skippedBytes;
    }

    /// <summary>
    /// Leaves the reader with an empty count of the saved buffer and its offset at the start, so
    /// the next read refills from the new stream position.
    /// </summary>
    public bool RewindTo(BufferedStreamReader reader, long newOffset)
    {
        reader.SetBuffer(reader.GetSavedBuffer());
        reader._bufferRemaining = 0;
        reader._byteOffset = reader._startOffset;

        if (!reader.SeekAbsolute(newOffset))
        {
            // A failed seek only adds EOFB; other flags are kept.
            reader.SetState(reader.GetState() | StreamState3.EOFB);
            return false;
        }

        // The position is set only when the seek happened, so it stays equal to the stream offset.
        reader.SetState(reader.GetState() & ~StreamState3.EOFB);
        reader.SetPosition(newOffset);
        return true;
    }

    /// <summary>
    /// Disposes the stream but keeps the reference, so GetStream still returns the disposed stream.
    /// ReleaseResources goes through here.
    /// </summary>
    public void Dispose()
    {
        if (GetStream() != null)
        {
            GetStream().Dispose();
        }
    }
    #endregion
}
