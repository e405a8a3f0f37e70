/*
 * Base for forward-only input streams. Read fills the caller's array one ReadByte call at a time,
 * so a subclass supplies data by overriding ReadByte. Seeking, length, position and writing throw
 * NotSupportedException, Flush does nothing, and CanRead becomes false once Close has run.
 */
using System;
using System.Diagnostics;
using System.IO;

internal abstract class ReadOnlyStream : Stream
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool closed;

    public sealed override bool CanRead
    {
        get { return !closed; }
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
        closed = true;
        base.Close();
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

    public override int Read(byte[] buffer, int offset, int count)
    {
        int position = offset;
        // An IOException after at least one byte is swallowed and the partial count returned, so
        // copied bytes are not lost: a 10-byte request failing on its fifth byte returns 4. A
        // failure on the first byte propagates.
        try
        {
            int end = offset + count;
            while (position < end)
            {
                int value = ReadByte();
                if (value == -1)
                {
                    // ReadByte's -1 means no more data, so a short count, or 0 when nothing is
                    // left, tells the caller the stream is exhausted.
                    break;
                }
                buffer[position++] = (byte)value;
            }
        }
        catch (IOException)
        {
            if (position == offset)
            {
                throw;
            }
        }
        return position - offset;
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
}
