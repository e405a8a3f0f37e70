/// <summary>
/// Exposes a window of an inner stream that begins at the inner position read at construction.
/// Position, Seek and SetLength shift by that start, and Length is the fixed length when positive,
/// otherwise the rest of the inner stream. Reads are clamped to the window; writes, flushes and
/// capability flags pass straight through.
/// </summary>
internal sealed class SubStream2 : System.IO.Stream
{
    private readonly System.IO.Stream innerStream;
    private readonly long fixedLength;
    private readonly long startPosition;

    public SubStream2(System.IO.Stream stream, long length)
    {
        this.innerStream = stream;
        this.fixedLength = length;
        // Reading Position on a stream that cannot seek typically throws NotSupportedException.
        this.startPosition = stream.Position;
    }

    public override bool CanRead
    {
        get
        {
            return this.innerStream.CanRead;
        }
    }

    public override bool CanSeek
    {
        get
        {
            return this.innerStream.CanSeek;
        }
    }

    public override bool CanWrite
    {
        get
        {
            return this.innerStream.CanWrite;
        }
    }

    public override long Length
    {
        get
        {
            // Zero or less means open-ended: start 100 on a 500-byte inner stream gives Length
            // 400.
            if (this.fixedLength > 0L)
            {
                return this.fixedLength;
            }

            return this.innerStream.Length - this.startPosition;
        }
    }

    public override long Position
    {
        get
        {
            return this.innerStream.Position - this.startPosition;
        }

        set
        {
            this.innerStream.Position = value + this.startPosition;
        }
    }

    public override void Flush()
    {
        this.innerStream.Flush();
    }

    public override long Seek(long offset, System.IO.SeekOrigin origin)
    {
        switch (origin)
        {
            case System.IO.SeekOrigin.Begin:
                this.Position = offset;
                break;
            case System.IO.SeekOrigin.End:
                // With Length 400, Seek(-10, End) sets Position 390, which puts the inner stream
                // at start plus 390.
                this.Position = this.Length + offset;
                break;
            case System.IO.SeekOrigin.Current:
                this.Position = this.Position + offset;
                break;
            default:
                throw new System.NotSupportedException();
        }

        return this.Position;
    }

    public override void SetLength(long value)
    {
        if (this.fixedLength > 0L)
        {
            throw new System.NotSupportedException(StringDecoder.DecodeString(312610528));
        }

        this.innerStream.SetLength(value + this.startPosition);
    }

    public override int Read(byte[] buffer, int offset, int count)
    {
        // Trims count to the bytes left: Length 400, Position 390 and count 50 read at most 10,
        // and past the end count becomes 0.
        if (this.Position + count > this.Length)
        {
            count = (int)System.Math.Max(0L, this.Length - this.Position);
        }

        return this.innerStream.Read(buffer, offset, count);
    }

    public override void Write(byte[] buffer, int offset, int count)
    {
        // Writes skip the clamp that Read applies and go straight to the inner stream.
        this.innerStream.Write(buffer, offset, count);
    }
}
