/*
 * Passes every stream operation through to a wrapped stream and keeps separate running totals of
 * bytes read and written. Read adds the byte count the inner stream actually returned. Write adds
 * the requested count once the inner write has returned. Seeking, flushing and length changes
 * leave both totals alone. RewindWritten lowers the written total and repeats the same rewind on a
 * directly wrapped CountingStream, so nested counters stay in step.
 */
using System;
using System.IO;

/// <summary>
/// Wraps a stream in and counts all the bytes read from or written to
/// it.
/// </summary>
internal sealed class CountingStream : Stream
{
    private Stream _underlyingStream;
    private long _bytesWritten;
    private long _bytesRead;

    public CountingStream(Stream parent)
    {
        this._underlyingStream = parent;
    }

    public long GetBytesWritten()
    {
        return this._bytesWritten;
    }

    public void RewindWritten(long count)
    {
        this._bytesWritten -= count;
        if (this._bytesWritten < 0)
        {
            // Rewinding more than was written leaves the total negative and throws.
            throw new InvalidOperationException();
        }

        // Only the directly wrapped stream is adjusted here; deeper CountingStreams are reached
        // because each level repeats the call.
        if (this._underlyingStream is CountingStream)
        {
            ((CountingStream)this._underlyingStream).RewindWritten(count);
        }
    }

    #region Stream overrides

    public override int Read(byte[] buffer, int offset, int count)
    {
        var num = this._underlyingStream.Read(buffer, offset, count);
        // The total grows by what was actually read, which may be less than count and is 0 at end
        // of stream.
        this._bytesRead += num;
        return num;
    }

    public override void Write(byte[] buffer, int offset, int count)
    {
        this._underlyingStream.Write(buffer, offset, count);
        // The count is added after the inner write, so a write that throws is not counted.
        this._bytesWritten += count;
    }

    #region Unimportany stuff

    public override bool CanRead
    {
        get { return this._underlyingStream.CanRead; }
    }

    public override bool CanSeek
    {
        get { return this._underlyingStream.CanSeek; }
    }

    public override bool CanWrite
    {
        get { return this._underlyingStream.CanWrite; }
    }

    public override void Flush()
    {
        this._underlyingStream.Flush();
    }

    public override long Length
    {
        get { return this._underlyingStream.Length; }
    }

    public override long Position
    {
        get { return this._underlyingStream.Position; }
        // Setting Position seeks from the start of the inner stream and does not change either
        // total.
        set { this._underlyingStream.Seek(value, SeekOrigin.Begin); }
    }

    public override long Seek(long offset, SeekOrigin origin)
    {
        return this._underlyingStream.Seek(offset, origin);
    }

    public override void SetLength(long value)
    {
        this._underlyingStream.SetLength(value);
    }
    #endregion
    #endregion
}
