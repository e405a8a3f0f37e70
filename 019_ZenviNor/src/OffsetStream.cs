/// <summary>
/// Presents a window of another stream that starts at the inner position captured at construction.
/// Every position is shifted by that start. A positive limit caps the reported length and the
/// reads; otherwise the window runs to the inner stream's end.
/// </summary>
internal sealed class OffsetStream : System.IO.Stream {
    private readonly System.IO.Stream inner;
    private readonly long limit;
    private readonly long start;
    public OffsetStream(System.IO.Stream inner, long limit) {
        this.inner = inner;
        this.limit = limit;
        // The start is captured once, so the inner stream must already sit at the window's first
        // byte.
        start = inner.Position;
    }
    public override bool CanRead {
        get {
            return inner.CanRead;
        }
    }
    public override bool CanSeek {
        get {
            return inner.CanSeek;
        }
    }
    public override bool CanWrite {
        get {
            return inner.CanWrite;
        }
    }
    public override long Length {
        get {
            // A limit of zero or less means the window runs to the end: inner length 100 with
            // start 40 gives Length 60.
            if (limit > 0L) {
                return limit;
            }
            return inner.Length - start;
        }
    }
    public override long Position {
        get {
            return inner.Position - start;
        }
        set {
            inner.Position = value + start;
        }
    }
    public override void Flush() {
        inner.Flush();
    }
    public override long Seek(long offset, System.IO.SeekOrigin origin) {
        switch (origin) {
        case System.IO.SeekOrigin.Begin:
            Position = offset;
            break;
        case System.IO.SeekOrigin.End:
            // End seeks count from the window's length: with limit 20, Seek(-5, End) gives
            // position 15, or inner position start plus 15.
            Position = Length + offset;
            break;
        case System.IO.SeekOrigin.Current:
            Position = Position + offset;
            break;
        default:
            throw new System.NotSupportedException();
        }
        return Position;
    }
    public override void SetLength(long value) {
        // A fixed limit can't be resized; otherwise the requested length is shifted by start on
        // the inner stream.
        if (limit > 0L) {
            throw new System.NotSupportedException(ResourceStrings2.GetString(-923561864));
        }
        inner.SetLength(value + start);
    }
    public override int Read(byte[] buffer, int offset, int count) {
        // Trims count to the bytes left in the window. With Length 20, Position 18 and count 10,
        // at most 2 bytes are read; at or past the end the count becomes 0.
        if (Position + count > Length) {
            count = (int)System.Math.Max(0L, Length - Position);
        }
        return inner.Read(buffer, offset, count);
    }
    public override void Write(byte[] buffer, int offset, int count) {
        inner.Write(buffer, offset, count);
    }
}
