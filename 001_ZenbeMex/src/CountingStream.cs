/// <summary>
/// Wraps another stream and forwards every call to it, while keeping running totals of bytes read
/// and bytes written. Only the written total is exposed, through GetBytesWritten and
/// RollbackWritten. Each total grows only after the inner Read or Write returns, so an inner call
/// that throws leaves the totals unchanged.
/// </summary>
internal sealed class CountingStream : System.IO.Stream {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly System.IO.Stream inner;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private long bytesWritten;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private long bytesRead;

    public CountingStream(System.IO.Stream stream) {
        inner = stream;
    }

    public long GetBytesWritten() {
        return bytesWritten;
    }

    /// <summary>
    /// Subtracts count and throws if the total drops below zero, with the subtraction already
    /// applied; for example, 10 written minus 4 gives 6, while minus 12 leaves -2 and throws.
    /// Nested CountingStream wrappers are rolled back by the same amount, but only when this level
    /// did not throw.
    /// </summary>
    public void RollbackWritten(long count) {
        bytesWritten -= count;
        if (bytesWritten < 0L) {
            throw new System.InvalidOperationException();
        }
        if (inner is CountingStream counting) {
            counting.RollbackWritten(count);
        }
    }

    public override int Read(byte[] buffer, int offset, int count) {
        var read = inner.Read(buffer, offset, count);
        bytesRead += read;
        return read;
    }

    /// <summary>
    /// Adds the requested count rather than a measured one, because Write reports nothing back.
    /// </summary>
    public override void Write(byte[] buffer, int offset, int count) {
        inner.Write(buffer, offset, count);
        bytesWritten += count;
    }

    public override bool CanRead => inner.CanRead;

    public override bool CanSeek => inner.CanSeek;

    public override bool CanWrite => inner.CanWrite;

    public override void Flush() {
        inner.Flush();
    }

    public override long Length => inner.Length;

    public override long Position {
        get => inner.Position;
        // Setting Position goes through Seek, so it behaves exactly like a Seek from the
        // beginning.
        set => inner.Seek(value, System.IO.SeekOrigin.Begin);
    }

    public override long Seek(long offset, System.IO.SeekOrigin origin) {
        return inner.Seek(offset, origin);
    }

    public override void SetLength(long value) {
        inner.SetLength(value);
    }
}
