/*
 * Base for forward-only read streams. Subclasses supply bytes through ReadByte, and Read fills
 * buffers by calling it repeatedly. Seeking, Length, Position and writing throw
 * NotSupportedException, Flush does nothing, and Close only marks the stream so CanRead turns
 * false.
 */
using System;
using System.IO;

internal abstract class ReadOnlyStreamBase : Stream
{
    public sealed override bool CanRead
    {
        get { return !this.isClosed; }
    }

    public sealed override bool CanSeek
    {
        get { return false; }
    }

    public sealed override bool CanWrite
    {
        get { return false; }
    }

    public override void Close()
    {
        this.isClosed = true;
    }

    public sealed override void Flush()
    {
    }

    public sealed override long Length
    {
        get { throw new NotSupportedException(); }
    }

    public sealed override long Position
    {
        get { throw new NotSupportedException(); }
        set { throw new NotSupportedException(); }
    }

    /// <summary>
    /// Copies one byte at a time into buffer from offset up to offset+count, stopping when ReadByte
    /// returns -1. An IOException is rethrown only if nothing was copied; otherwise the bytes read
    /// so far are returned. For example, with offset 2 and count 4, two bytes followed by an
    /// IOException returns 2. Subclasses must override ReadByte, because Stream's default ReadByte
    /// calls Read and the two would recurse.
    /// </summary>
    public override int Read(byte[] buffer, int offset, int count)
    {
        int num = offset + count;
        int i = offset;
        try
        {
            while (i < num)
            {
                int num3 = ReadByte();
                if (num3 == -1)
                    break;
                buffer[i++] = (byte) num3;
            }
        }
        catch (IOException)
        {
            if (i == offset)
                throw;
        }
        return i - offset;
    }

    public sealed override long Seek(long offset, SeekOrigin origin)
    {
        throw new NotSupportedException();
    }

    public sealed override void SetLength(long value)
    {
        throw new NotSupportedException();
    }

    public sealed override void Write(byte[] buffer, int offset, int count)
    {
        throw new NotSupportedException();
    }

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool isClosed;
}
