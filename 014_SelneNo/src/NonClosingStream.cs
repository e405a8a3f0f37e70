using System;
using System.IO;

/// <summary>
/// Stream wrapper that passes closing to the base stream only when allowed.
/// </summary>
internal sealed class NonClosingStream : Stream
{
    /// <summary>
    /// The base stream.
    /// </summary>
    private readonly Stream baseStream;

    /// <summary>
    /// if set to <c>true</c>, closing is passed to the base stream.
    /// </summary>
    private bool closeEnabled;

    /// <summary>Initializes a new instance of the <see cref="NonClosingStream"/> class.</summary>
    /// <param name="baseStream">The base stream.</param>
    public NonClosingStream(Stream baseStream)
    {
        // A null base stream is accepted. Every member then degrades instead of throwing here.
        this.baseStream = baseStream;
    }

    /// <summary>
    /// Determines whether closing is passed to the base stream.
    /// </summary>
    /// <returns>
    /// <c>true</c> if the base stream is closed on close; otherwise, <c>false</c>.
    /// </returns>
    public bool IsClosed()
    {
        // This returns the close-through flag, not whether any stream has actually been closed.
        return closeEnabled;
    }

    /// <summary>
    /// Sets whether closing is passed to the base stream.
    /// </summary>
    /// <param name="isClosed">if set to <c>true</c>, the base stream is closed on close.</param>
    public void SetClosed(bool isClosed)
    {
        closeEnabled = isClosed;
    }

    ///<inheritdoc/>
    public override bool CanRead
    {
        get { return baseStream != null && baseStream.CanRead; }
    }

    ///<inheritdoc/>
    public override bool CanSeek
    {
        get { return baseStream != null && baseStream.CanSeek; }
    }

    ///<inheritdoc/>
    public override bool CanWrite
    {
        get { return baseStream != null && baseStream.CanWrite; }
    }

    ///<inheritdoc/>
    public override long Length
    {
        // Without a base stream, Length and Position report -1, and setting Position is ignored.
        // The Can* properties report false.
        get { return baseStream == null ? -1 : baseStream.Length; }
    }

    ///<inheritdoc/>
    public override long Position
    {
        get
        {
            return baseStream == null ? -1 : baseStream.Position;
        }

        set
        {
            if (baseStream != null)
            {
                baseStream.Position = value;
            }
        }
    }

    ///<inheritdoc/>
    public override void Close()
    {
        // Close-through is off by default. Stream.Dispose calls Close, so disposing this wrapper
        // also leaves the base stream open unless SetClosed(true) was called.
        if (!IsClosed())
        {
            return;
        }

        if (baseStream != null)
        {
            baseStream.Close();
        }
    }

    ///<inheritdoc/>
    public override void Flush()
    {
        if (baseStream == null)
        {
            // Operations that need the base stream throw instead of silently doing nothing.
            throw new NotSupportedException();
        }

        baseStream.Flush();
    }

    ///<inheritdoc/>
    public override int Read(byte[] buffer, int offset, int count)
    {
        if (baseStream == null)
        {
            throw new NotSupportedException();
        }

        return baseStream.Read(buffer, offset, count);
    }

    ///<inheritdoc/>
    public override long Seek(long offset, SeekOrigin origin)
    {
        if (baseStream == null)
        {
            throw new NotSupportedException();
        }

        return baseStream.Seek(offset, origin);
    }

    ///<inheritdoc/>
    public override void SetLength(long value)
    {
        if (baseStream == null)
        {
            throw new NotSupportedException();
        }

        baseStream.SetLength(value);
    }

    ///<inheritdoc/>
    public override void Write(byte[] buffer, int offset, int count)
    {
        if (baseStream == null)
        {
            throw new NotSupportedException();
        }

        baseStream.Write(buffer, offset, count);
    }
}
