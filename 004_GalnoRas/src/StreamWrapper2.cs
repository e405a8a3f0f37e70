/*
 * Base stream that forwards flushing, seeking, length and position to a wrapped stream and closes
 * that stream on disposal. Read and Write throw NotSupportedException, and CanRead and CanWrite
 * are left to derived classes. Byte access therefore goes through subclasses or through
 * ReadAllBytes.
 */
using System;
using System.Diagnostics;
using System.IO;

internal abstract class StreamWrapper2 : Stream
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected Stream InnerStream;

    protected StreamWrapper2(Stream innerStream) => this.InnerStream = innerStream;

    /// <summary>
    /// Reads the inner stream directly, bypassing this wrapper's throwing Read.
    /// </summary>
    public byte[] ReadAllBytes() => FileFormatRegistry.ReadAllBytes(this.InnerStream);

    public override void Flush() => this.InnerStream.Flush();

    public override long Seek(long offset, SeekOrigin origin) => this.InnerStream.Seek(offset, origin);

    public override void SetLength(long value) => this.InnerStream.SetLength(value);

    public override bool CanSeek => this.InnerStream.CanSeek;

    public override long Length => this.InnerStream.Length;

    public override long Position
    {
        get => this.InnerStream.Position;
        set => this.InnerStream.Position = value;
    }

    public override int Read(byte[] buffer, int offset, int count) => throw new NotSupportedException();

    public override void Write(byte[] buffer, int offset, int count) => throw new NotSupportedException();

    /// <summary>
    /// Only explicit disposal closes the inner stream. The wrapper owns it, so it must not be used
    /// after the wrapper is disposed.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (!disposing)
            return;
        this.InnerStream.Close();
        this.InnerStream.Dispose();
    }
}
