/*
 * Wraps a stream and forwards each read, write, seek, flush and length change to it, while keeping
 * its own position and length counters bounded below by where the wrapped stream stood at
 * construction. The counters are updated just before each forwarded call, but the Position and
 * Length properties report the wrapped stream's own values, so only GetLogicalLength exposes the
 * tracked length.
 */
using System.IO;

/// <summary>
/// Stream wrapper that tracks a logical position and length relative to the start position of the wrapped stream.
/// </summary>
internal sealed class OffsetStream : Stream
{
    private Stream baseStream;
    private long length;
    private long startPosition;
    private long position;

    /// <summary>
    /// Initializes a new instance of the <see cref="OffsetStream"/> class.
    /// </summary>
    /// <param name="stream">The wrapped stream.</param>
    public OffsetStream(Stream stream)
    {
        baseStream = stream;
        // Both counters are absolute positions in the wrapped stream, with startPosition acting as
        // their lower bound.
        long current = stream.Position;
        position = current;
        startPosition = current;
        length = stream.Length;
    }

    /// <summary>
    /// Gets the wrapped stream.
    /// </summary>
    /// <returns>The wrapped stream.</returns>
    internal Stream GetBaseStream()
    {
        return baseStream;
    }

    public override bool CanRead
    {
        get { return baseStream.CanRead; }
    }

    public override bool CanSeek
    {
        get { return baseStream.CanSeek; }
    }

    public override bool CanWrite
    {
        get { return baseStream.CanWrite; }
    }

    public override long Length
    {
        get { return baseStream.Length; }
    }

    /// <summary>
    /// Gets the length counted from the start position.
    /// </summary>
    /// <returns>The logical length.</returns>
    internal long GetLogicalLength()
    {
        // For example, a wrapped stream of length 100 that is at position 20 when wrapped gives a
        // logical length of 80.
        return length - startPosition;
    }

    public override long Position
    {
        get { return baseStream.Position; }
        set { baseStream.Position = value; }
    }

    public override void Flush()
    {
        baseStream.Flush();
    }

    public override int Read(byte[] buffer, int offset, int count)
    {
        // The counter advances by count capped to the bytes left before the tracked length,
        // whatever the wrapped Read returns; at position 95 of 100 with a count of 10, it moves by
        // 5.
        long available = length - position;
        if (available > count)
        {
            available = count;
        }
        if (available > 0L)
        {
            position += available;
        }
        return baseStream.Read(buffer, offset, count);
    }

    public override int ReadByte()
    {
        if (position < length)
        {
            position++;
        }
        return baseStream.ReadByte();
    }

    public override long Seek(long offset, SeekOrigin origin)
    {
        switch (origin)
        {
            case SeekOrigin.Begin:
                // Each case moves the counter only when the target does not fall before
                // startPosition, and the wrapped Seek still receives the original offset and
                // origin.
                long fromBegin = startPosition + offset;
                if (offset >= 0L && fromBegin >= startPosition)
                {
                    position = fromBegin;
                }
                break;
            case SeekOrigin.Current:
                long fromCurrent = position + offset;
                if (fromCurrent >= startPosition)
                {
                    position = fromCurrent;
                }
                break;
            case SeekOrigin.End:
                long fromEnd = length + offset;
                if (fromEnd >= startPosition)
                {
                    position = fromEnd;
                }
                break;
        }
        return baseStream.Seek(offset, origin);
    }

    public override void SetLength(long value)
    {
        // The tracked length is shifted by startPosition, while the wrapped stream receives value
        // unchanged.
        length = startPosition + value;
        baseStream.SetLength(value);
    }

    public override void Write(byte[] buffer, int offset, int count)
    {
        // A write that ends past the tracked length extends that length to the new position.
        long newPosition = position + count;
        if (newPosition >= 0L)
        {
            if (newPosition > length)
            {
                length = newPosition;
            }
            position = newPosition;
        }
        baseStream.Write(buffer, offset, count);
    }

    public override void WriteByte(byte value)
    {
        // Writing at or beyond the tracked end grows the length by one byte past the current
        // position.
        if (position >= length)
        {
            length = position + 1L;
        }
        position++;
        baseStream.WriteByte(value);
    }
}
