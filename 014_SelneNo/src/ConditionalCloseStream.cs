/*
 * Stream wrapper that forwards every operation to an inner stream, with a flag that decides
 * whether Close reaches the inner stream. With a null inner stream, the capability properties
 * return false, Length and Position return -1, and setting Position does nothing. Flush, Read,
 * Seek, SetLength and Write throw NotSupportedException in that case.
 */
using System;
using System.IO;

/// <summary>
/// Wraps a stream and closes it only when asked to.
/// </summary>
internal sealed class ConditionalCloseStream : Stream
{
    private readonly Stream inner;
    /// <summary>
    /// Starts false. Close forwards to the inner stream only when this is true, so with the default
    /// the inner stream stays open.
    /// </summary>
    private bool leaveOpen;

    public ConditionalCloseStream(Stream stream)
    {
        inner = stream;
    }

    public bool IsLeaveOpen()
    {
        return leaveOpen;
    }

    public void SetLeaveOpen(bool value)
    {
        leaveOpen = value;
    }

    public override bool CanRead
    {
        get
        {
            if (inner == null)
            {
                return false;
            }

            return inner.CanRead;
        }
    }

    public override bool CanSeek
    {
        get
        {
            if (inner == null)
            {
                return false;
            }

            return inner.CanSeek;
        }
    }

    public override bool CanWrite
    {
        get
        {
            if (inner == null)
            {
                return false;
            }

            return inner.CanWrite;
        }
    }

    public override long Length
    {
        get
        {
            if (inner == null)
            {
                return -1L;
            }

            return inner.Length;
        }
    }

    public override long Position
    {
        get
        {
            if (inner == null)
            {
                return -1L;
            }

            return inner.Position;
        }
        set
        {
            if (inner != null)
            {
                inner.Position = value;
            }
        }
    }

    /// <summary>
    /// When the flag is false or inner is null, Close does nothing at all.
    /// </summary>
    public override void Close()
    {
        if (IsLeaveOpen() && inner != null)
        {
            inner.Close();
        }
    }

    public override void Flush()
    {
        if (inner == null)
        {
            throw new NotSupportedException();
        }

        inner.Flush();
    }

    /// <summary>
    /// Read, Seek, SetLength and Write pass their arguments through unchanged.
    /// </summary>
    public override int Read(byte[] buffer, int offset, int count)
    {
        if (inner == null)
        {
            throw new NotSupportedException();
        }

        return inner.Read(buffer, offset, count);
    }

    public override long Seek(long offset, SeekOrigin origin)
    {
        if (inner == null)
        {
            throw new NotSupportedException();
        }

        return inner.Seek(offset, origin);
    }

    public override void SetLength(long value)
    {
        if (inner == null)
        {
            throw new NotSupportedException();
        }

        inner.SetLength(value);
    }

    public override void Write(byte[] buffer, int offset, int count)
    {
        if (inner == null)
        {
            throw new NotSupportedException();
        }

        inner.Write(buffer, offset, count);
    }
}
