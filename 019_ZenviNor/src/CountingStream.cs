/*
 * Forwards every stream operation to a wrapped stream while keeping running totals of bytes read
 * and written through this wrapper. ReduceBytesWritten lets a caller take back counted bytes, and
 * the deduction is repeated down a chain of nested CountingStream wrappers.
 */
using System;
using System.IO;

internal sealed class CountingStream : Stream
{
    private Stream inner;
    private long bytesWritten;
    private long bytesRead;

    public CountingStream(Stream stream)
    {
        inner = stream;
    }

    public long BytesWritten() => bytesWritten;
    public void ReduceBytesWritten(long amount)
    {
        bytesWritten -= amount;
        if (bytesWritten < 0L)
        {
            throw new InvalidOperationException();
        }
		// With a wrapper around another CountingStream, both at 100, reducing by 30 leaves 70 in
		// each.
		if (inner is CountingStream countingStream)
        {
            countingStream.ReduceBytesWritten(amount);
        }
    }

    public override int Read(byte[] buffer, int offset, int count)
    {
        int result = inner.Read(buffer, offset, count);
        // Adds the returned value, not count: asking for 4096 bytes and getting 10 adds 10, and
        // end of stream adds 0.
        bytesRead += result;
        return result;
    }
    public override void Write(byte[] buffer, int offset, int count)
    {
        inner.Write(buffer, offset, count);
        // Runs only after the inner write returns, so a throwing write leaves the count unchanged.
        bytesWritten += count;
    }

    public override bool CanRead => inner.CanRead;
    public override bool CanSeek => inner.CanSeek;
    public override bool CanWrite => inner.CanWrite;
    public override void Flush() => inner.Flush();
    public override long Length => inner.Length;
    public override long Position
    {
        get => inner.Position;
        // Seeks from the start on the inner stream and leaves both counters unchanged.
        set => inner.Seek(value, SeekOrigin.Begin);
    }
    public override long Seek(long offset, SeekOrigin origin) => inner.Seek(offset, origin);
    public override void SetLength(long value) => inner.SetLength(value);
}
