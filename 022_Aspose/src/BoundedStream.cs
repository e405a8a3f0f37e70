/*
 * Presents a window onto another stream that begins at the inner position found at construction,
 * and shifts every position by that start. Length is the fixed length when it is positive;
 * otherwise it is whatever remains of the inner stream past the start. Read is clipped to that
 * length, while Write passes straight through.
 */
using System;
using System.IO;

internal sealed class BoundedStream : Stream
{
  private readonly Stream inner;
  private readonly long fixedLength;
  private readonly long startPosition;

  public BoundedStream(Stream stream, long length)
  {
    this.inner = stream;
    this.fixedLength = length;
    this.startPosition = stream.Position;
  }

  public override bool CanRead => this.inner.CanRead;

  public override bool CanSeek => this.inner.CanSeek;

  public override bool CanWrite => this.inner.CanWrite;

  public override long Length => this.fixedLength > 0L ? this.fixedLength : this.inner.Length - this.startPosition;

  public override long Position
  {
    get => this.inner.Position - this.startPosition;
    set => this.inner.Position = value + this.startPosition;
  }

  public override void Flush() => this.inner.Flush();

  public override long Seek(long offset, SeekOrigin origin)
  {
    switch (origin)
    {
      case SeekOrigin.Begin:
        this.Position = offset;
        break;
      case SeekOrigin.Current:
        this.Position += offset;
        break;
      case SeekOrigin.End:
        this.Position = this.Length + offset;
        break;
      default:
        throw new NotSupportedException();
    }
    return this.Position;
  }

  public override void SetLength(long value)
  {
    // A positive fixed length cannot be changed; otherwise the new length is offset by the start
    // so it stays relative to the window.
    if (this.fixedLength > 0L)
      throw new NotSupportedException(StringTable.DecodeString(2109496120));
    this.inner.SetLength(value + this.startPosition);
  }

  public override int Read(byte[] buffer, int offset, int count)
  {
    // Clamps the request so reading stops at Length: with a fixed length of 50 and Position 40,
    // asking for 20 reads 10, and at or past the end it reads 0.
    if (this.Position + count > this.Length)
      count = (int) Math.Max(0L, this.Length - this.Position);
    return this.inner.Read(buffer, offset, count);
  }

  public override void Write(byte[] buffer, int offset, int count) => this.inner.Write(buffer, offset, count);
}
