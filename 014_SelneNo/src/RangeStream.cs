/*
 * Exposes a section of another stream, starting at a fixed offset and optionally limited to a
 * fixed length, as a stream whose positions count from zero. Each read or write seeks the inner
 * stream to offset plus this stream's position, transfers the bytes, then restores the inner
 * stream's previous position, all under a lock on a shared sync root. That root comes from the
 * inner stream, from the caller, or from a wrapper acquired from ImageStreamCache, which disposal
 * releases.
 */
using System;
using System.IO;

/// <summary>
///     A <see cref="Stream" /> that provides a window to a section of an underling stream.
/// </summary>
internal sealed class RangeStream : Stream, ISyncObject
{
    /// <summary>
    /// -1 marks an unbounded window whose length follows the inner stream; any other value is fixed
    /// at construction.
    /// </summary>
    private readonly long length = -1L;
    /// <summary>
    /// True only when the inner stream was acquired from ImageStreamCache, so Dispose knows to
    /// release it.
    /// </summary>
    private readonly bool weakRef;
    private readonly Stream stream;
    private readonly long offset;
    private long position;
    private readonly object syncRoot;

    public RangeStream(Stream stream, object syncRoot = null)
    {
        // The lock is chosen in priority order: the inner stream's own root, then the caller's,
        // then a cached wrapper's; the wrapper returned by Acquire must implement ISyncObject or
        // the cast throws.
        if (stream is ISyncObject streamAsSync)
            this.syncRoot = streamAsSync.SyncRoot;
        else if (syncRoot != null)
            this.syncRoot = syncRoot;
        else
        {
            stream = ImageStreamCache.GetInstance().Acquire(stream);
            ISyncObject innerStreamAsSync = (ISyncObject) stream;
            this.syncRoot = innerStreamAsSync.SyncRoot;
            this.weakRef = true;
        }

        this.stream = stream;
    }

    public RangeStream(Stream stream, long offset) : this(stream)
    {
        this.offset = offset;
    }

    public RangeStream(Stream stream, long offset, long length) : this(stream, offset)
    {
        // The window must fit inside the inner stream: offset 100 with length 50 needs an inner
        // length of at least 150.
        if (length < 0 || (offset + length) > stream.Length)
            throw new ArgumentOutOfRangeException(StringTable.GetString(1522787634));
        this.length = length;
    }

    public override bool CanRead => this.stream.CanRead;

    public override bool CanSeek => this.stream.CanSeek;

    public override bool CanWrite => this.stream.CanWrite;

    public override long Length
    {
        get
        {
            if (this.length != -1L)
                return this.length;
            lock (this.SyncRoot)
            {
                return this.stream.Length - this.offset;
            }
        }
    }

    public override long Position
    {
        get => this.position;

        set
        {
            // Bounded windows clamp the position to the end, so with length 10, setting 15 leaves
            // the position at 10.
            if (this.length != -1L)
                value = Math.Min(value, this.length);

            lock (this.SyncRoot)
            {
                this.position = value;
            }
        }
    }

    public Stream GetInnerStream()
    {
        return this.stream;
    }

    public object SyncRoot => this.syncRoot;

    public override void Flush()
    {
        lock (this.SyncRoot)
        {
            this.stream.Flush();
        }
    }

    public override long Seek(long offset, SeekOrigin origin)
    {
        switch (origin)
        {
            case SeekOrigin.Begin:
                this.Position = offset;
                break;

            case SeekOrigin.Current:
                this.Position += offset;
                break;

            case SeekOrigin.End:
                // End-relative seeks count from the window's end, not the inner stream's.
                this.Position = this.Length + offset;
                break;

            default:
                throw new ArgumentOutOfRangeException(StringTable.GetString(1522787623));
        }

        return this.Position;
    }

    public override void SetLength(long value)
    {
        lock (this.SyncRoot)
        {
            // The inner length is the window length plus the offset, so value 20 with offset 100
            // sets it to 120.
            this.stream.SetLength(value + this.offset);
        }
    }

    public override int ReadByte()
    {
        int ret = -1;
        lock (this.SyncRoot)
        {
            if (this.GetReadableWindow(1) > 0)
            {
                Stream stream = this.stream;
                long oldPosition = stream.Position;
                // Offset 100 and position 5 read inner byte 105; restoring the old position
                // afterwards keeps other users of the shared stream unaffected.
                stream.Seek(this.Position + this.offset, SeekOrigin.Begin);
                ret = stream.ReadByte();
                stream.Seek(oldPosition, SeekOrigin.Begin);
            }
        }

        // The position advances only when a byte was actually returned, so it stays put at the end
        // of the stream.
        this.Position += ret != -1 ? 1 : 0;

        return ret;
    }

    public override int Read(byte[] buffer, int index, int count)
    {
        int result = 0;
        lock (this.SyncRoot)
        {
            int readable = this.GetReadableWindow(count);
            if (readable > 0)
            {
                long oldPosition = this.stream.Position;
                this.stream.Seek(this.Position + this.offset, SeekOrigin.Begin);
                result = this.stream.Read(buffer, index, readable);
                this.stream.Seek(oldPosition, SeekOrigin.Begin);
            }
        }

        // The window position moves after the lock is released, by the count the inner stream
        // reported.
        this.Position += result;
        return result;
    }

    public override void Write(byte[] buffer, int index, int count)
    {
        int readable = 0;
        lock (this.SyncRoot)
        {
            readable = this.GetReadableWindow(count);
            if (readable > 0)
            {
                long oldPos = this.stream.Position;
                this.stream.Seek(this.Position + this.offset, SeekOrigin.Begin);
                this.stream.Write(buffer, index, readable);
                this.stream.Seek(oldPos, SeekOrigin.Begin);
            }
        }

        // Advances by the clamped count, which is less than count when the window ends first.
        this.Position += readable;
    }

    protected override void Dispose(bool disposing)
    {
        // Only a cached wrapper is released; a stream passed in by the caller is left open.
        if (this.weakRef)
        {
            if (this.stream is RecoverableStream recoverableStream)
                ImageStreamCache.GetInstance().Release(recoverableStream);
        }
    }

    private int GetReadableWindow(int requested)
    {
        if (requested < 0)
        {
            throw new ArgumentOutOfRangeException(StringTable.GetString(1522787624),
                StringTable.GetString(1522711889));
        }

        // An unbounded window passes the request through and lets the inner stream decide how much
        // it returns.
        if (this.length == -1L)
            return requested;

        // Remaining bytes in a bounded window: length 10 at position 7 with 8 requested gives 3.
        int available = (int) (this.Length - this.Position);

        return Math.Min(requested, available);
    }
}
