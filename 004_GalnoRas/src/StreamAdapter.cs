/// <summary>
/// Presents a ByteChannel as a forward-only Stream. Reads, writes, flushes and closes pass straight
/// to the channel, and CanRead and CanWrite both simply report whether the channel is still open.
/// Seeking, Length, Position and SetLength all throw NotSupportedException, and CanSeek is always
/// false.
/// </summary>
internal sealed class StreamAdapter : System.IO.Stream
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly ByteChannel channel;

    internal StreamAdapter(ByteChannel channel)
    {
        this.channel = channel;
    }

    public override bool CanRead
    {
        get
        {
            return !this.channel.IsClosed();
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
            return !this.channel.IsClosed();
        }
    }

    /// <summary>
    /// Closes the channel directly; since Stream.Dispose calls Close, disposing the stream closes
    /// the channel too.
    /// </summary>
    public override void Close()
    {
        this.channel.Close();
    }

    public override void Flush()
    {
        this.channel.Flush();
    }

    public override long Length
    {
        get
        {
            throw new System.NotSupportedException();
        }
    }

    public override long Position
    {
        get
        {
            throw new System.NotSupportedException();
        }

        set
        {
            throw new System.NotSupportedException();
        }
    }

    public override int Read(byte[] buffer, int offset, int count)
    {
        return this.channel.Read(buffer, offset, count);
    }

    /// <summary>
    /// Returns -1 when the channel reads zero or a negative count. Otherwise it returns the byte as
    /// a value from 0 to 255.
    /// </summary>
    public override int ReadByte()
    {
        var buffer = new byte[1];
        if (this.Read(buffer, 0, 1) <= 0)
        {
            return -1;
        }

        return (int)buffer[0];
    }

    public override long Seek(long offset, System.IO.SeekOrigin origin)
    {
        throw new System.NotSupportedException();
    }

    public override void SetLength(long value)
    {
        throw new System.NotSupportedException();
    }

    public override void Write(byte[] buffer, int offset, int count)
    {
        this.channel.Write(buffer, offset, count);
    }

    /// <summary>
    /// Wraps the byte in a one-element array because the channel only accepts buffers.
    /// </summary>
    public override void WriteByte(byte value)
    {
        var buffer = new byte[1];
        buffer[0] = value;
        this.channel.Write(buffer, 0, 1);
    }
}
