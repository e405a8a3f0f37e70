/*
 * Exposes a window of another stream that starts at a fixed offset, may be capped at a fixed
 * length, and keeps its own position. Every read or write seeks the base stream to offset plus
 * position first, so the window does not depend on where the base stream was left. A length of -1
 * means unbounded: the window runs to the end of the base stream and counts are not clamped.
 * CanRead, CanWrite and CanSeek combine the given flags with the base stream's own.
 */
using System;

using System.IO;

internal class ClampedStream : Stream
{
    /// <summary>
    /// The parent stream.
    /// </summary>
    readonly Stream baseStream;

    /// <summary>
    /// The offset.
    /// </summary>
    readonly long offset;

    /// <summary>
    /// The length.
    /// </summary>
    readonly long length = -1;

    private readonly bool canRead;

    private readonly bool canWrite;

    private readonly bool canSeek;

    private long position;

    /// <summary>
    /// Not readonly, because it is cleared once the base stream is disposed so that a second
    /// Dispose does nothing.
    /// </summary>
    private bool disposeBaseStream;

    /// <summary>
    /// Initializes a new instance of the <see cref="ClampedStream"/> class.
    /// </summary>
    /// <param name="parent">
    /// The parent stream.
    /// </param>
    /// <param name="offset">
    /// The offset.
    /// </param>
    /// <param name="length">
    /// The length.
    /// </param>
    /// <param name="shouldDispose">
    /// The should dispose.
    /// </param>
    /// <param name="canRead">
    /// Whether reading is allowed.
    /// </param>
    /// <param name="canWrite">
    /// Whether writing is allowed.
    /// </param>
    /// <param name="canSeek">
    /// Whether seeking is allowed.
    /// </param>
    /// <exception cref="ArgumentException">
    /// The exception that is thrown when one of the arguments provided
    /// to a method is not valid.
    /// </exception>
    public ClampedStream(Stream parent, long offset = 0L, long length = -1, bool shouldDispose = false, bool canRead = true, bool canWrite = true, bool canSeek = true)
    {
        // A negative offset is rejected, as is any negative length other than -1.
        if (offset < 0 || length < -1)
        {
            throw new ArgumentException(StringTable.GetString(1522696835));
        }

        this.baseStream = parent;
        this.offset = offset;
        // At this point the only negative value left is -1, so the unbounded sentinel is kept.
        this.length = length >= 0 ? length : -1;

        this.disposeBaseStream = shouldDispose;
        this.canRead = canRead;
        this.canWrite = canWrite;
        this.canSeek = canSeek;
    }

    public override bool CanRead
    {
        get
        {
            return this.canRead && this.baseStream.CanRead;
        }
    }

    public override bool CanSeek
    {
        get
        {
            return this.canSeek && this.baseStream.CanSeek;
        }
    }

    public override bool CanWrite
    {
        get
        {
            return this.canWrite && this.baseStream.CanWrite;
        }
    }

    public override long Length
    {
        get
        {
            if (this.length != -1)
            {
                return this.length;
            }
            // An unbounded window reports the base length minus the offset; e.g. a base length of
            // 500 with offset 100 gives 400.
            return this.baseStream.Length - this.offset;
        }
    }

    public override long Position
    {
        get
        {
            return this.position;
        }

        set
        {
            StreamHelper.RequireSeekable(this);
            if (this.length != -1)
            {
                // A bounded window clamps the position to its length, so a Seek past the end stops
                // at the end; an unbounded window takes the value as given.
                value = Math.Min(value, this.length);
            }
            this.position = value;
        }
    }

    public Stream BaseStream()
    {
        return this.baseStream;
    }

    public override void Flush()
    {
        this.baseStream.Flush();
    }

    public override long Seek(long offset, SeekOrigin origin)
    {
        StreamHelper.RequireSeekable(this);

        switch (origin)
        {
            case SeekOrigin.Begin:
                this.Position = offset;
                break;
            case SeekOrigin.Current:
                this.Position += offset;
                break;
            case SeekOrigin.End:
                // Length already excludes the offset, so End is measured from the end of the
                // window.
                this.Position = this.Length + offset;
                break;
            default:
                throw new ArgumentOutOfRangeException(StringTable.GetString(1522711931));
        }
        return this.Position;
    }

    public override void SetLength(long value)
    {
        StreamHelper.RequireSeekable(this);
        StreamHelper.RequireWritable(this);
        // Only an unbounded window can be resized; the base stream is set to the new length plus
        // the offset.
        if (this.length != -1)
        {
            throw new InvalidOperationException();
        }
        this.baseStream.SetLength(value + this.offset);
    }

    public override int ReadByte()
    {
        StreamHelper.RequireReadable(this);

        var result = -1;

        if (this.GetClampedCount(1) > 0)
        {
            var wrappedStream = this.baseStream;
            {
                wrappedStream.Seek(this.Position + this.offset, SeekOrigin.Begin);
                result = wrappedStream.ReadByte();
            }
        }

        // The position advances only when a byte was actually returned.
        this.position += result != -1 ? 1 : 0;

        return result;
    }

    public override int Read(byte[] buffer, int offset, int count)
    {
        StreamHelper.RequireReadable(this);

        var bytesRead = 0;

        int num = this.GetClampedCount(count);
        if (num > 0)
        {
            // e.g. offset 100, length 50, position 40 and count 20: the count is clamped to 10 and
            // the base stream is read from 140.
            this.baseStream.Seek(this.Position + this.offset, SeekOrigin.Begin);
            bytesRead = this.baseStream.Read(buffer, offset, num);
        }
        this.position += bytesRead;

        return bytesRead;
    }

    public override void Write(byte[] buffer, int offset, int count)
    {
        StreamHelper.RequireWritable(this);

        var bytesToWrite = this.GetClampedCount(count);
        if (bytesToWrite > 0)
        {
            this.baseStream.Seek(this.Position + this.offset, SeekOrigin.Begin);
            this.baseStream.Write(buffer, offset, bytesToWrite);
        }
        // The position advances by the clamped count, not by the requested count.
        this.position += bytesToWrite;
    }

    protected override void Dispose(bool disposing)
    {
        if (this.disposeBaseStream)
        {
            this.baseStream.Dispose();
            this.disposeBaseStream = false;
        }
    }

    private int GetClampedCount(int count)
    {
        if (count < 0)
        {
            throw new ArgumentOutOfRangeException(StringTable.GetString(1522711916), StringTable.GetString(1522711889));
        }

        if (this.length == -1)
        {
            return count;
        }

        // This is zero once the position reaches the length, so Read and Write then transfer
        // nothing.
        var available = (int)(this.Length - this.Position);
        return Math.Min(count, available);
    }
}
