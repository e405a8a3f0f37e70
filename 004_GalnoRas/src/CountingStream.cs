/*
 * Wraps another stream and forwards every read, write, seek and length call to it while tallying
 * the bytes read and written. The written tally can be queried, or moved back with Rewind. Rewind
 * also reaches a wrapped CountingStream, so stacked counters stay in step.
 */
using System;
using System.IO;

/// <summary>A stream wrapper that counts the number of bytes read/written</summary>
[LabelAttribute2("Using java zip instead.")]
internal sealed class CountingStream : System.IO.Stream
{
    public CountingStream(System.IO.Stream stream)
    {
        this.baseStream = stream;
    }

    /// <summary>Gets the total number of bytes written so far.</summary>
    public long GetBytesWritten() {
		return this.bytesWritten;
	}

    /// <summary>
    /// Call this method to move the write count back
    /// </summary>
    public void Rewind(long n)
    {
        // The check comes before the subtraction, so the tally never goes negative; with 100
        // written, Rewind(30) leaves 70, and a further Rewind(80) throws.
        if (this.bytesWritten - n < 0L)
            throw new System.InvalidOperationException();
        this.bytesWritten -= n;

        // and trickle it down the wrapped stream
        if (this.baseStream is CountingStream)
            ((CountingStream)this.baseStream).Rewind(n);
    }

    public override int Read(byte[] buffer, int offset, int num)
    {
        // Adds only what the base stream actually returned, which can be less than num, or 0 at
        // the end of the stream.
        var counter = this.baseStream.Read(buffer, offset, num);
        this.bytesRead += counter;
        return counter;
    }

    public override void Write(byte[] buffer, int offset, int num)
    {
        this.baseStream.Write(buffer, offset, num);
        // The count is added only after the base write returns, so a throwing write leaves the
        // tally unchanged; seeks and SetLength never touch either tally.
        this.bytesWritten += num;
    }

    public override bool CanRead { get { return this.baseStream.CanRead; } }
    public override bool CanSeek { get { return this.baseStream.CanSeek; } }
    public override bool CanWrite { get { return this.baseStream.CanWrite; } }
    public override void Flush() { this.baseStream.Flush(); }

    public override long Length { get { return this.baseStream.Length; } }
    public override long Position { get { return this.baseStream.Position; } set { this.baseStream.Seek(value, System.IO.SeekOrigin.Begin); } }

    public override long Seek(long offset, System.IO.SeekOrigin origin) { return this.baseStream.Seek(offset, origin); }
    public override void SetLength(long length) { this.baseStream.SetLength(length); }

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly System.IO.Stream baseStream;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private long bytesWritten;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private long bytesRead;
}
