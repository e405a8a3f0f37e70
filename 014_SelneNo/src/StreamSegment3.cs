using System;

/// <summary>
/// Provides a <see cref="T:System.IO.Stream"/> for a portion of another stream.
/// </summary>
internal sealed class StreamSegment3 : System.IO.Stream, ISynchronized, System.IDisposable
{
    private readonly bool releaseStream;
    /// <summary>
    /// All reads and writes go through this stream at offset + Position. Its own position is
    /// restored afterwards, so other users of the main stream see it unchanged.
    /// </summary>
    private readonly System.IO.Stream mainStream;
    private readonly long offset;
    /// <summary>
    /// Relative to the segment, so position 0 maps to offset in the main stream.
    /// </summary>
    private long position;
    /// <summary>
    /// A value of -1 means unbounded: the segment runs from offset to the current end of the main
    /// stream.
    /// </summary>
    private readonly long length = -1L;
    private readonly object syncRoot;

    /// <summary>
    /// Initializes a new instance of the <see cref="StreamSegment3"/> class.
    /// </summary>
    /// <param name="stream">The main stream.</param>
    /// <param name="syncRoot">The sync root.</param>
    public StreamSegment3(System.IO.Stream stream, object syncRoot = null)
    {
        // The lock is chosen in this order: the main stream's own sync root, then the given one.
        // Failing both, the stream is wrapped through ImageStreamCache. All segments over one
        // stream then share a lock, which keeps each seek-access-restore sequence from
        // interleaving.
        ISynchronized synchronized = (object)stream as ISynchronized;
        if (synchronized != null)
        {
            this.syncRoot = synchronized.SyncRoot;
        }
        else if (syncRoot != null)
        {
            this.syncRoot = syncRoot;
        }
        else
        {
            stream = ImageStreamCache.GetInstance()
                .LoadImage(stream);
            // The cast requires that LoadImage returns an ISynchronized stream.
            synchronized = (ISynchronized)(object)stream;
            this.syncRoot = synchronized.SyncRoot;
            // Only in this case does the segment own something to release, namely the cache
            // registration, and Dispose gives it back.
            releaseStream = true;
        }
        mainStream = stream;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="StreamSegment3"/> class.
    /// </summary>
    /// <param name="stream">The main stream.</param>
    /// <param name="offset">The seek lower bound.</param>
    public StreamSegment3(System.IO.Stream stream, long offset)
        : this(stream, (object)null)
    {
        // Without a length, reads and writes are not capped at any segment end.
        this.offset = offset;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="StreamSegment3"/> class.
    /// </summary>
    /// <param name="stream">The main stream.</param>
    /// <param name="offset">The lower position bound.</param>
    /// <param name="length">The length of the segment.</param>
    /// <exception cref="T:System.ArgumentOutOfRangeException">If <paramref name="length"/> is negative or <paramref name="offset"/> + <paramref name="length"/> is greater than the length of <paramref name="stream"/>.</exception>
    public StreamSegment3(System.IO.Stream stream, long offset, long length)
        : this(stream, offset)
    {
        // The check uses the stream passed in. For example, offset 100 and length 50 need a main
        // stream of at least 150 bytes.
        if (length < 0L ||
            offset + length > stream.Length)
        {
            throw new System.ArgumentOutOfRangeException(StringDecoder.DecodeString(312914830));
        }
        this.length = length;
    }

    /// <summary>
    /// Gets the indifferent system object to provide synchronized access to the <see cref="StreamSegment3"/> instance.
    /// </summary>
    public object SyncRoot
    {
        get
        {
            return syncRoot;
        }
    }

    /// <summary>
    /// Gets a value indicating whether data can be read to a stream.
    /// </summary>
    /// <returns>
    /// true if data can be read from the stream; otherwise, false.
    /// </returns>
    public override bool CanRead
    {
        get
        {
            return mainStream.CanRead;
        }
    }

    /// <summary>
    /// Gets a value indicating whether the current stream supports seeking.
    /// </summary>
    /// <returns>
    /// true if the stream supports seeking; otherwise, false.
    /// </returns>
    public override bool CanSeek
    {
        get
        {
            return mainStream.CanSeek;
        }
    }

    /// <summary>
    /// Gets a value indicating whether data can be written to a stream.
    /// </summary>
    /// <returns>
    /// true if data can be written to the stream; otherwise, false.
    /// </returns>
    public override bool CanWrite
    {
        get
        {
            return mainStream.CanWrite;
        }
    }

    /// <summary>
    /// Gets the main stream.
    /// </summary>
    public System.IO.Stream MainStream
    {
        get
        {
            return mainStream;
        }
    }

    /// <summary>
    /// When overridden in a derived class, gets the length in bytes of the stream.
    /// </summary>
    /// <returns>
    /// A long value representing the length of the stream in bytes.
    /// </returns>
    /// <exception cref="T:System.NotSupportedException">"The stream does not support seeking.</exception><filterpriority>1</filterpriority>
    public override long Length
    {
        get
        {
            // A fixed length is returned without locking. An unbounded length follows the main
            // stream; for example, 1000 bytes with offset 100 gives 900.
            if (length != -1L)
            {
                return length;
            }
            lock (SyncRoot)
            {
                return mainStream
                    .Length -
                        offset;
            }
        }
    }

    /// <summary>
    /// When overridden in a derived class, gets or sets the position within the current stream.
    /// </summary>
    /// <returns>
    /// The current position within the stream.
    /// </returns>
    /// <exception cref="T:System.IO.IOException">An I/O error occurs.</exception><exception cref="T:System.NotSupportedException">The stream does not support seeking.</exception><exception cref="T:System.ObjectDisposedException">Methods were called after the stream was closed.</exception><filterpriority>1</filterpriority>
    public override long Position
    {
        get
        {
            return position;
        }
        set
        {
            // Bounded segments clamp the position to the length, so seeking past the end stops at
            // the end.
            if (length != -1L)
            {
                value = System.Math
                    .Min(
                        value,
                        length
                    );
            }
            lock (SyncRoot)
            {
                position = value;
            }
        }
    }

    /// <summary>
    /// When overridden in a derived class, clears all buffers for this stream and causes any buffered data to be written to the underlying device.
    /// </summary>
    /// <exception cref="T:System.IO.IOException">An I/O error occurs.</exception><filterpriority>2</filterpriority>
    public override void Flush()
    {
        lock (SyncRoot)
        {
            mainStream.Flush();
        }
    }

    /// <summary>
    /// When overridden in a derived class, sets the position within the current stream.
    /// </summary>
    /// <param name="offset">A byte offset relative to the <paramref name="origin"/> parameter.</param>
    /// <param name="origin">A value of type <see cref="T:System.IO.SeekOrigin"/> indicating the reference point used to obtain the new position.</param>
    /// <returns>
    /// The new position within the current stream.
    /// </returns>
    /// <exception cref="T:System.IO.IOException">An I/O error occurs.</exception><exception cref="T:System.NotSupportedException">The stream does not support seeking, such as if the stream is constructed from a pipe or console output.</exception><exception cref="T:System.ObjectDisposedException">Methods were called after the stream was closed.</exception><filterpriority>1</filterpriority>
    public override long Seek(long offset, System.IO.SeekOrigin origin)
    {
        switch (origin)
        {
            case System.IO
            .SeekOrigin
            .Begin:
                Position = offset;
                break;
            case System.IO
            .SeekOrigin
            .Current:
                Position = Position +
                    offset;
                break;
            case System.IO
            .SeekOrigin
            .End:
                Position = Length +
                    offset;
                break;
            default:
                throw new System.ArgumentOutOfRangeException(StringDecoder.DecodeString(312914821));
        }
        return Position;
    }

    /// <summary>
    /// When overridden in a derived class, sets the length of the current stream.
    /// </summary>
    /// <param name="value">The desired length of the current stream in bytes.</param>
    /// <exception cref="T:System.IO.IOException">An I/O error occurs.</exception><exception cref="T:System.NotSupportedException">The stream does not support both writing and seeking, such as if the stream is constructed from a pipe or console output.</exception><exception cref="T:System.ObjectDisposedException">Methods were called after the stream was closed.</exception><filterpriority>2</filterpriority>
    public override void SetLength(long value)
    {
        lock (SyncRoot)
        {
            // Resizes the main stream to offset plus value, so an unbounded segment's length
            // becomes value. The segment's fixed length, if any, is unchanged.
            mainStream.SetLength(value + offset);
        }
    }

    /// <summary>
    /// Reads a byte from the stream and advances the position within the stream by one byte.
    /// </summary>
    /// <returns>
    /// A byte, or -1 if at the end of the stream.
    /// </returns>
    public override int ReadByte()
    {
        int result = -1;
        lock (SyncRoot)
        {
            // Reads only when the segment has at least one byte left, then restores the main
            // stream's position before releasing the lock.
            if (GetAvailableCount(1) > 0)
            {
                System.IO.Stream stream = mainStream;
                long savedPosition = stream.Position;
                stream.Seek(
                    Position +
                        offset,
                    System.IO.SeekOrigin
                        .Begin);
                result = stream.ReadByte();
                stream.Seek(
                    savedPosition,
                    System.IO.SeekOrigin
                        .Begin);
            }
        }
        // Advances only when a byte was actually read, so at the end Position stays put.
        Position = Position +
            ((!(result == -1)) ? 1 : 0);
        return result;
    }

    /// <summary>
    /// Reads a specified number of bytes from the stream into the specified buffer and advances the current position within the stream by the same number of bytes.
    /// </summary>
    /// <param name="buffer">The buffer to read into.</param>
    /// <param name="offset">The zero-based byte offset in <paramref name="buffer"/> at which to begin writing data from the stream.</param>
    /// <param name="count">The maximum number of bytes to read.</param>
    /// <returns>
    /// The number of bytes that have been read.
    /// </returns>
    /// <exception cref="T:System.ArgumentOutOfRangeException">
    /// 	<paramref name="count"/> is negative.
    /// </exception>
    public override int Read(byte[] buffer, int offset, int count)
    {
        int read = 0;
        lock (SyncRoot)
        {
            int available = GetAvailableCount(count);
            if (available > 0)
            {
                long savedPosition = mainStream
                    .Position;
                mainStream
                    .Seek(
                        Position +
                            this.offset,
                        System.IO.SeekOrigin
                            .Begin);
                // The main stream may return fewer bytes than requested. Position advances by the
                // actual count, not by available.
                read = mainStream
                    .Read(buffer, offset, available);
                mainStream
                    .Seek(
                        savedPosition,
                        System.IO.SeekOrigin
                            .Begin);
            }
        }
        Position = Position +
            read;
        return read;
    }

    /// <summary>
    /// When overridden in a derived class, writes a sequence of bytes to the current stream and advances the current position within this stream by the number of bytes written.
    /// </summary>
    /// <param name="buffer">An array of bytes. This method copies <paramref name="count"/> bytes from <paramref name="buffer"/> to the current stream.</param>
    /// <param name="offset">The zero-based byte offset in <paramref name="buffer"/> at which to begin copying bytes to the current stream.</param>
    /// <param name="count">The number of bytes to be written to the current stream.</param>
    /// <exception cref="T:System.ArgumentException">The sum of <paramref name="offset"/> and <paramref name="count"/> is greater than the buffer length.</exception><exception cref="T:System.ArgumentNullException"><paramref name="buffer"/> is null.</exception><exception cref="T:System.ArgumentOutOfRangeException"><paramref name="offset"/> or <paramref name="count"/> is negative.</exception><exception cref="T:System.IO.IOException">An I/O error occurs.</exception><exception cref="T:System.NotSupportedException">The stream does not support writing.</exception><exception cref="T:System.ObjectDisposedException"><see cref="M:System.IO.Stream.Write(System.Byte[],System.Int32,System.Int32)"/> was called after the stream was closed.</exception><filterpriority>1</filterpriority>
    public override void Write(byte[] buffer, int offset, int count)
    {
        int written = 0;
        lock (SyncRoot)
        {
            // Bounded segments truncate writes at the segment end without an exception. For
            // example, with 10 bytes left, a 16-byte write stores only 10.
            written = GetAvailableCount(count);
            if (written > 0)
            {
                long savedPosition = mainStream
                    .Position;
                mainStream
                    .Seek(
                        Position +
                            this.offset,
                        System.IO.SeekOrigin
                            .Begin);
                mainStream
                    .Write(
                        buffer,
                        offset,
                        written
                    );
                mainStream
                    .Seek(
                        savedPosition,
                        System.IO.SeekOrigin
                            .Begin);
            }
        }
        Position = Position +
            written;
    }

    protected override void Dispose(bool disposing)
    {
        // Releases only the wrapper created in the constructor. A stream supplied by the caller is
        // never disposed here.
        if (releaseStream)
        {
            StreamWrapper wrapper = (object)mainStream as StreamWrapper;
            if (wrapper != null)
            {
                ImageStreamCache.GetInstance()
                    .ReleaseImage(wrapper);
            }
        }
    }

    private int GetAvailableCount(int count)
    {
        if (count < 0)
        {
            throw new System.ArgumentOutOfRangeException(StringDecoder.DecodeString(312914840), StringDecoder
                .DecodeString(312989774));
        }
        if (length == -1L)
        {
            return count;
        }
        // The remaining bytes are Length minus Position. For example, length 50, position 45 and
        // count 10 give 5, and at the end the result is 0.
        int remaining = (int)(Length -
            Position);
        return System.Math.Min(count, remaining);
    }
}
