/// <summary>
/// Wraps another stream as a forward-only pass-through that feeds every byte read or written into a
/// shared counter and, when given a length, stops returning data once the counter reaches it. The
/// counter is the single source of truth: Read compares it with the bound, Position reports it, and
/// GetBytesTransferred and GetTransferCount read from it. Seeking, setting the position and setting
/// the length always throw, and CanSeek is false. Unless leaveOpen is true, closing or disposing
/// the wrapper also closes the wrapped stream.
/// </summary>
internal sealed class BoundedStream : System.IO.Stream
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly System.IO.Stream innerStream;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly bib counter;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly long length;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool leaveOpen;

    /// <summary>
    /// Passing -99 as the length marks the stream unbounded; the public constructors that take a
    /// length reject negatives, so only these two can set that marker.
    /// </summary>
    public BoundedStream(System.IO.Stream stream)
        : this(true, -99L, stream)
    {
    }

    public BoundedStream(System.IO.Stream stream, bool leaveOpen)
        : this(leaveOpen, -99L, stream)
    {
    }

    public BoundedStream(System.IO.Stream stream, long length)
        : this(true, length, stream)
    {
        if (length < 0)
        {
            throw new System.ArgumentException(StringTable.cgza(1247167597));
        }
    }

    public BoundedStream(System.IO.Stream stream, long length, bool leaveOpen)
        : this(leaveOpen, length, stream)
    {
        if (length < 0)
        {
            throw new System.ArgumentException(StringTable.cgza(1247167597));
        }
    }

    private BoundedStream(bool leaveOpen, long length, System.IO.Stream stream)
    {
        innerStream = stream;
        counter = new bib();
        this.length = length;
        this.leaveOpen = leaveOpen;
    }

    public long GetBytesTransferred()
    {
        return counter.aixp();
    }

    public int GetTransferCount()
    {
        return counter.aixq();
    }

    public bool GetLeaveOpen()
    {
        return leaveOpen;
    }

    public void SetLeaveOpen(bool value)
    {
        leaveOpen = value;
    }

    public override int Read(byte[] buffer, int offset, int count)
    {
        int toRead = count;
        // A length of -99 means no bound, so the caller's count goes to the inner stream
        // unchanged.
        if (length != -99L)
        {
            if (counter.aixp() >= length)
            {
                return 0;
            }
            // Shrinks the request to what remains: with length 100, 90 bytes already counted and
            // count 32, toRead becomes 10. The cast cannot overflow because remaining is below
            // count, which is an int.
            long remaining = length - counter.aixp();
            if (remaining < count)
            {
                toRead = (int)remaining;
            }
        }
        int read = innerStream.Read(buffer, offset, toRead);
        // Only bytes the inner stream actually returned are counted, so a short read moves toward
        // the bound by what arrived.
        if (read > 0)
        {
            counter.aixp(buffer, offset, read);
        }
        return read;
    }

    /// <summary>
    /// Writes the specified buffer into a stream.
    /// </summary>
    public override void Write(byte[] buffer, int offset, int count)
    {
        // Writes are counted but never limited by length.
        if (count > 0)
        {
            counter.aixp(buffer, offset, count);
        }
        innerStream.Write(buffer, offset, count);
    }

    public override bool CanRead
    {
        get
        {
            return innerStream.CanRead;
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
            return innerStream.CanWrite;
        }
    }

    public override void Flush()
    {
        innerStream.Flush();
    }

    public override long Length
    {
        get
        {
            if (length == -99L)
            {
                return innerStream.Length;
            }
            return length;
        }
    }

    public override long Position
    {
        get
        {
            // This is the running count of bytes read and written through this wrapper, not the
            // inner stream's own position.
            return counter.aixp();
        }
        set
        {
            throw new System.NotSupportedException();
        }
    }

    public override long Seek(long offset, System.IO.SeekOrigin origin)
    {
        throw new System.NotSupportedException();
    }

    public override void SetLength(long value)
    {
        throw new System.NotSupportedException();
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        // Both Dispose and Close check leaveOpen at the moment of the call, so SetLeaveOpen can
        // change the outcome right up to then.
        if (disposing && !leaveOpen)
        {
            innerStream.Close();
        }
    }

    public override void Close()
    {
        base.Close();
        if (!leaveOpen)
        {
            innerStream.Close();
        }
    }
}
