/*
 * An abstract Stream that forwards seeking, length, position and flushing to an inner stream but
 * rejects Read and Write with NotSupportedException. A subclass that allows I/O must override
 * those methods, and must still supply CanRead and CanWrite.
 */
using System;
using System.IO;

internal abstract class StreamWrapper : Stream
{
    protected Stream baseStream;

    protected StreamWrapper(Stream stream)
    {
        this.baseStream = stream;
    }

    public byte[] ToByteArray()
    {
        return DocumentFormatRegistry.ReadAllBytes(this.baseStream);
    }

    public override void Flush()
    {
        this.baseStream.Flush();
    }

    public override long Seek(long offset, SeekOrigin origin)
    {
        return this.baseStream.Seek(offset, origin);
    }

    public override void SetLength(long value)
    {
        this.baseStream.SetLength(value);
    }

    public override bool CanSeek
    {
        get
        {
            return this.baseStream.CanSeek;
        }
    }

    public override long Length
    {
        get
        {
            return this.baseStream.Length;
        }
    }

    public override long Position
    {
        get
        {
            return this.baseStream.Position;
        }
        set
        {
            this.baseStream.Position = value;
        }
    }

    public override int Read(byte[] buffer, int offset, int count)
    {
        throw new NotSupportedException();
    }

    public override void Write(byte[] buffer, int offset, int count)
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// Disposing the wrapper closes and disposes the inner stream, so the wrapper owns it; a
    /// finalizer pass (disposing false) leaves the inner stream alone.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (!disposing)
            return;
        this.baseStream.Close();
        this.baseStream.Dispose();
    }
}
