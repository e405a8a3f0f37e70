/*
 * Exposes a bounded range of another stream while keeping its own position. Before each read or
 * write it moves the inner stream to that position, so reads resume at the right place even if
 * other code moved the inner stream in between. Position and Length are absolute offsets in the
 * inner stream, not offsets from the window's start.
 */
using System;
using System.IO;

internal sealed class WindowedStream : Stream
{
    #region Fields

    private readonly long length;
    private readonly Stream stream;
    private long position;
    #endregion

    #region Constructors and Destructors

    public WindowedStream(Stream stream, long streamPos, long limit)
    {
        // The end is limit bytes past the inner stream's current Position (not past streamPos),
        // capped at the inner length. For example, inner length 100, position 10 and limit 30 give
        // Length 40.
        long num = Math.Min(stream.Length, limit + stream.Position);
        this.length = num;
        // Only the field is set here, so assigning Position before stream is harmless. The inner
        // stream does not move until the first Read or Write.
        this.Position = streamPos;
        this.stream = stream;
    }
    #endregion

    #region Public Properties

    public override bool CanRead
    {
        get => this.stream.CanRead;
    }

    public override bool CanSeek
    {
        get => this.stream.CanSeek;
    }

    public override bool CanWrite
    {
        get => this.stream.CanWrite;
    }

    public override long Length => this.length;

    public override long Position
    {
        get => this.position;

        set => this.position = value;
    }
    #endregion

    #region Public Methods and Operators

    public override void Flush()
    {
        this.stream.Flush();
    }

    public override long Seek(long offset, SeekOrigin seekOrigin)
    {
        switch (seekOrigin)
        {
            case SeekOrigin.Begin:
                {
                    this.Position = offset;
                    break;
                }
            case SeekOrigin.Current:
                {
                    this.Position += offset;
                    break;
                }
            case SeekOrigin.End:
                {
                    // Because Length is an absolute end offset, End-relative seeks land in the
                    // inner stream's coordinates.
                    this.Position = this.Length + offset;
                    break;
                }
            default:
                throw new ArgumentOutOfRangeException("seekOrigin");
        }

        return this.Position;
    }

    public override void SetLength(long value)
    {
        throw new NotSupportedException();
    }

    public override int Read(byte[] buffer, int offset, int count)
    {
        if (this.stream.Position != this.Position)
        {
            this.stream.Position = this.Position;
        }

        // Clamps count to the bytes left before Length, never below 0. With Position 35, Length 40
        // and count 10, at most 5 bytes are read; at or past Length, 0 bytes are read.
        int available = (int)Math.Max(0L, Math.Min(count, this.Length - this.Position));
        int read = this.stream.Read(buffer, offset, available);
        this.Position += read;
        return read;
    }

    public override void Write(byte[] buffer, int offset, int count)
    {
        if (this.stream.Position != this.Position)
        {
            this.stream.Position = this.Position;
        }

        // Unlike Read, count is not limited by Length, and Position advances by the full count.
        this.stream.Write(buffer, offset, count);
        this.Position += count;
    }
    #endregion
}
