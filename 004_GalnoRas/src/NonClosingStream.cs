/*
 * Wraps another stream and forwards reads, writes, seeks, flushes and length calls to it
 * unchanged, so it can be handed to code that disposes its stream. Disposing the wrapper disposes
 * the inner stream only when leaveOpen is false. In either case the wrapper drops its reference.
 */
using System;
using System.Diagnostics;
using System.IO;

internal sealed class NonClosingStream : Stream
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly bool leaveOpen;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Stream innerStream;

    public NonClosingStream(Stream baseStream, bool leaveOpen)
    {
        // A null base stream is rejected here, because the members dereference it without a check.
        if (baseStream == null)
            throw new ArgumentNullException(nameof (baseStream));
        innerStream = baseStream;
        this.leaveOpen = leaveOpen;
    }

    public bool GetLeaveOpen() => this.leaveOpen;

    public Stream GetBaseStream() => this.innerStream;

    public override bool CanRead => innerStream.CanRead;

    public override bool CanSeek => innerStream.CanSeek;

    public override bool CanWrite => innerStream.CanWrite;

    public override long Length
    {
        get
        {
            return this.innerStream.Length;
        }
    }

    public override long Position
    {
        get
        {
            return this.innerStream.Position;
        }
        set
        {
            this.innerStream.Position = value;
        }
    }

    public override void Flush()
    {
        this.innerStream.Flush();
    }

    public override int Read(byte[] buffer, int offset, int count) => innerStream.Read(buffer, offset, count);

    public override int ReadByte() => innerStream.ReadByte();

    public override long Seek(long offset, SeekOrigin origin) => innerStream.Seek(offset, origin);

    public override void SetLength(long value)
    {
        this.innerStream.SetLength(value);
    }

    public override void Write(byte[] buffer, int offset, int count)
    {
        this.innerStream.Write(buffer, offset, count);
    }

    protected override void Dispose(bool disposing)
    {
        if (!leaveOpen && innerStream != null)
            innerStream.Dispose();
        // The reference is cleared even when leaveOpen is true. After disposal, GetBaseStream
        // returns null and the forwarding members throw. A second Dispose skips the inner stream
        // because of the null check.
        innerStream = null;
        base.Dispose(disposing);
    }
}
