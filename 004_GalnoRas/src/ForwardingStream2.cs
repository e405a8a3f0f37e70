/*
 * Wraps another stream and passes every overridden Stream member straight to it. A subclass can
 * override just the members it needs to change, while the rest keep the wrapped stream's
 * behaviour.
 */
using System.Diagnostics;
using System.IO;

internal class ForwardingStream2 : Stream
{
    /// <summary>
    /// Kept protected so subclasses can reach the wrapped stream; it is set once, in the
    /// constructor.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected readonly Stream inner;

    public ForwardingStream2(Stream stream) => this.inner = stream;

    public override bool CanRead => this.inner.CanRead;

    public override bool CanSeek => this.inner.CanSeek;

    public override bool CanWrite => this.inner.CanWrite;

    public override long Length => this.inner.Length;

    public override long Position
    {
      get => this.inner.Position;
      set => this.inner.Position = value;
    }

    /// <summary>
    /// Close is forwarded, so closing the wrapper also closes the wrapped stream.
    /// </summary>
    public override void Close() => this.inner.Close();

    public override void Flush() => this.inner.Flush();

    public override long Seek(long offset, SeekOrigin origin) => this.inner.Seek(offset, origin);

    public override void SetLength(long value) => this.inner.SetLength(value);

    public override int Read(byte[] buffer, int offset, int count) => this.inner.Read(buffer, offset, count);

    public override int ReadByte() => this.inner.ReadByte();

    public override void Write(byte[] buffer, int offset, int count) => this.inner.Write(buffer, offset, count);

    public override void WriteByte(byte value) => this.inner.WriteByte(value);
}
