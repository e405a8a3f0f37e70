/*
 * Wraps another stream as a write-only pass-through. Write forwards straight to the inner stream,
 * and Length and Position are read from it. Every read, seek, length change, single-byte write or
 * Position assignment throws InvalidOperationException. Flush and Close do nothing, so the inner
 * stream's lifetime stays with whoever created it. A CancellationToken can be attached and read
 * back through the accessors.
 */
using System.IO;
using System;
using System.Threading;

internal class CancellableStream : Stream
{
    private CancellationToken cancellationToken;

    protected readonly Stream InnerStream;

    public override bool CanRead
    {
        get
        {
            return false;
        }
    }

    public override bool CanSeek
    {
        get
        {
            return false;
        }
    }

    public override bool CanWrite
    {
        get
        {
            return true;
        }
    }

    /// <summary>
    /// Reports the inner stream's length even though CanSeek is false.
    /// </summary>
    public override long Length
    {
        get
        {
            return InnerStream.Length;
        }
    }

    public override long Position
    {
        get
        {
            return InnerStream.Position;
        }
        set
        {
            throw new InvalidOperationException();
        }
    }

    internal System.Threading.CancellationToken GetCancellationToken()
    {
        return cancellationToken;
    }

    internal void SetCancellationToken(System.Threading.CancellationToken a)
    {
        cancellationToken = a;
    }

    internal CancellableStream(Stream a)
    {
        InnerStream = a;
    }

    public override void Flush()
    {
    }

    /// <summary>
    /// Offset and count reach the inner stream unchanged. All bytes must go through this array
    /// overload, because WriteByte throws.
    /// </summary>
    public override void Write(byte[] a, int b, int c)
    {
        InnerStream.Write(a, b, c);
    }

    [Portable(true)]
    public override void WriteByte(byte a)
    {
        throw new InvalidOperationException();
    }

    public override int ReadByte()
    {
        throw new InvalidOperationException();
    }

    public override int Read(byte[] a, int b, int c)
    {
        throw new InvalidOperationException();
    }

    public override void SetLength(long a)
    {
        throw new InvalidOperationException();
    }

    public override long Seek(long a, SeekOrigin b)
    {
        throw new InvalidOperationException();
    }

    public override void Close()
    {
    }
}
