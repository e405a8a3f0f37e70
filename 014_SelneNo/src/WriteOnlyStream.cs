/*
 * Wraps a stream so that only array writes reach it. Reads, seeks, length changes, position
 * assignment and single-byte writes throw InvalidOperationException. Length and Position are read
 * from the inner stream. CopyFrom pumps another stream into this wrapper through
 * StreamHelpers.CopyStream, so all of its data travels through Write.
 */
using System;
using System.IO;

internal class WriteOnlyStream : Stream
{
    protected readonly Stream innerStream;

    internal WriteOnlyStream(Stream innerStream)
    {
        this.innerStream = innerStream;
    }

    /// <summary>
    /// Does nothing, so any flushing of the inner stream is left to its owner.
    /// </summary>
    public override void Flush()
    {
    }

    /// <summary>
    /// Closing or disposing this wrapper does not close the inner stream.
    /// </summary>
    public override void Close()
    {
    }

    public override long Seek(long offset, SeekOrigin origin)
    {
        throw new InvalidOperationException();
    }

    public override void SetLength(long value)
    {
        throw new InvalidOperationException();
    }

    public override int ReadByte()
    {
        throw new InvalidOperationException();
    }

    public override int Read(byte[] buffer, int offset, int count)
    {
        throw new InvalidOperationException();
    }

    [PortingHint(true)]
    public override void WriteByte(byte value)
    {
        // Throws even though CanWrite is true; byte data must go through the array overload of
        // Write.
        throw new InvalidOperationException();
    }

    public override void Write(byte[] buffer, int offset, int count)
    {
        // The range is passed straight through without buffering, so every call writes immediately
        // to the inner stream.
        innerStream.Write(buffer, offset, count);
    }

    public virtual void CopyFrom(Stream source)
    {
        StreamHelpers.CopyStream(source, this);
    }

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

    public override long Length
    {
        get
        {
            return innerStream.Length;
        }
    }

    public override long Position
    {
        get
        {
            return innerStream.Position;
        }

        set
        {
            throw new InvalidOperationException();
        }
    }
}
