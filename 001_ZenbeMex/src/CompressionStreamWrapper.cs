/// <summary>
/// Stream wrapper that passes all data through an internal transforming stream.
/// </summary>
internal sealed class CompressionStreamWrapper : System.IO.Stream
{
    /// <summary>
    /// Internal stream implementation.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal StreamCore core;

    /// <summary>
    /// Disposed state of the current instance.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool disposed;

    /// <summary>
    /// Constructs the wrapper.
    /// </summary>
    /// <param name="stream">Underlying stream.</param>
    /// <param name="mode">Stream mode.</param>
    public CompressionStreamWrapper(System.IO.Stream stream, StreamMode mode)
        : this(stream, mode, CompressionLevel2.Default, false)
    {
    }

    /// <summary>
    /// Constructs the wrapper.
    /// </summary>
    /// <param name="stream">Underlying stream.</param>
    /// <param name="mode">Stream mode.</param>
    /// <param name="level">Level passed to the internal stream.</param>
    public CompressionStreamWrapper(System.IO.Stream stream, StreamMode mode, CompressionLevel2 level)
        : this(stream, mode, level, false)
    {
    }

    /// <summary>
    /// Constructs the wrapper.
    /// </summary>
    /// <param name="stream">Underlying stream.</param>
    /// <param name="mode">Stream mode.</param>
    /// <param name="wrapInner">Flag passed to the internal stream.</param>
    public CompressionStreamWrapper(System.IO.Stream stream, StreamMode mode, bool wrapInner)
        : this(stream, mode, CompressionLevel2.Default, wrapInner)
    {
    }

    /// <summary>
    /// Constructs the wrapper.
    /// </summary>
    /// <param name="stream">Underlying stream.</param>
    /// <param name="mode">Stream mode.</param>
    /// <param name="level">Level passed to the internal stream.</param>
    /// <param name="wrapInner">Flag passed to the internal stream.</param>
    public CompressionStreamWrapper(System.IO.Stream stream, StreamMode mode, CompressionLevel2 level, bool wrapInner)
    {
        // All constructors end here. The defaults are CompressionLevel2.Default and wrapInner
        // false, and the provider kind is always Standard.
        core = new StreamCore(stream, mode, level, ProviderKind.Standard, wrapInner);
    }

    /// <summary>
    /// Gets the flush mode.
    /// </summary>
    public FlushMode GetOptions()
    {
        // Unlike the setter, this getter does not throw after disposal. The buffer-size and
        // provider getters behave the same way.
        return core.FlushOption;
    }

    /// <summary>
    /// Sets the flush mode.
    /// </summary>
    /// <exception cref="System.ObjectDisposedException">The stream has been closed already.</exception>
    public void SetOptions(FlushMode value)
    {
        if (disposed)
        {
            throw new System.ObjectDisposedException(StringTable.Get(1247472048));
        }

        core.FlushOption = value;
    }

    /// <summary>
    /// Gets the buffer size.
    /// </summary>
    public int GetBufferSize()
    {
        return core.BufferSize;
    }

    /// <summary>
    /// Sets the buffer size. It cannot be changed while a transform is active and must be at least 128.
    /// </summary>
    /// <exception cref="System.ObjectDisposedException">The stream has been closed already.</exception>
    public void SetBufferSize(int value)
    {
        if (disposed)
        {
            throw new System.ObjectDisposedException(StringTable.Get(1247472048));
        }

        // The buffer size is fixed once a transform is active. Values below 128 are rejected with
        // a DataFormatException rather than an argument exception.
        if (core.ActiveTransform != null)
        {
            throw new DataFormatException(StringTable.Get(1247472036));
        }

        if (value < 128)
        {
            throw new DataFormatException(string.Format(StringTable.Get(1247471987), value));
        }

        core.BufferSize = value;
    }

    /// <summary>
    /// Gets the provider.
    /// </summary>
    public ProviderData GetProvider()
    {
        return core.Provider;
    }

    /// <summary>
    /// Sets the provider.
    /// </summary>
    /// <exception cref="System.ObjectDisposedException">The stream has been closed already.</exception>
    public void SetProvider(ProviderData value)
    {
        if (disposed)
        {
            throw new System.ObjectDisposedException(StringTable.Get(1247472048));
        }

        core.Provider = value;
    }

    /// <summary>
    /// Number of bytes read so far.
    /// </summary>
    public long GetReadPosition()
    {
        // These counters are also what Position reports, depending on the current direction.
        return core.Counters.GetReadCount();
    }

    /// <summary>
    /// Number of bytes written so far.
    /// </summary>
    public long GetWritePosition()
    {
        return core.Counters.GetWriteCount();
    }

    /// <summary>
    /// Calls <see cref="System.IO.Stream.Dispose(bool)"/>.
    /// </summary>
    public override void Close()
    {
        // Close goes straight to Dispose(true).
        Dispose(true);
    }

    /// <summary>
    /// Disposes the current instance. If <c>disposing</c> is true, it also closes the internal stream.
    /// </summary>
    /// <param name="disposing">If <see langword="true"/>, the method can access managed objects.</param>
    protected override void Dispose(bool disposing)
    {
        // The base runs first. The disposed flag makes repeated Close or Dispose calls close the
        // core only once.
        base.Dispose(disposing);

        if (!disposed)
        {
            // The core is closed only when disposing. On the other path only the flag is set.
            if (disposing && core != null)
            {
                core.Close();
            }

            disposed = true;
        }
    }

    /// <summary>
    /// Indicates if the stream supports reading.
    /// </summary>
    public override bool CanRead
    {
        get
        {
            if (disposed)
            {
                throw new System.ObjectDisposedException(StringTable.Get(1247472048));
            }

            // Capability mirrors the inner stream, and after disposal this throws instead of
            // returning false. CanWrite works the same way.
            return core.InnerStream.CanRead;
        }
    }

    /// <summary>
    /// The stream does not support seeking.
    /// </summary>
    public override bool CanSeek
    {
        get
        {
            // Seeking is never supported. Length, Seek, SetLength and the Position setter always
            // throw NotSupportedException.
            return false;
        }
    }

    /// <summary>
    /// Indicates if the stream supports writing.
    /// </summary>
    public override bool CanWrite
    {
        get
        {
            if (disposed)
            {
                throw new System.ObjectDisposedException(StringTable.Get(1247472048));
            }

            return core.InnerStream.CanWrite;
        }
    }

    /// <summary>
    /// Flushes all streams.
    /// </summary>
    public override void Flush()
    {
        if (disposed)
        {
            throw new System.ObjectDisposedException(StringTable.Get(1247472048));
        }

        core.Flush();
    }

    /// <summary>
    /// Not supported.
    /// </summary>
    public override long Length
    {
        get
        {
            throw new System.NotSupportedException();
        }
    }

    /// <summary>
    /// Number of bytes written in write mode or read in read mode.
    /// </summary>
    public override long Position
    {
        get
        {
            // Position is a byte count in the current direction, not a seekable offset. Any other
            // direction gives 0, and this getter does not check disposal.
            if (core.CurrentDirection == StreamCore.Direction.Write)
            {
                return core.Counters.GetWriteCount();
            }

            if (core.CurrentDirection == StreamCore.Direction.Read)
            {
                return core.Counters.GetReadCount();
            }

            return 0L;
        }

        set
        {
            throw new System.NotSupportedException();
        }
    }

    /// <summary>
    /// Reads data from the underlying stream.
    /// </summary>
    /// <param name="buffer">Buffer.</param>
    /// <param name="offset">Offset.</param>
    /// <param name="count">Count.</param>
    /// <returns>Number of bytes read.</returns>
    public override int Read(byte[] buffer, int offset, int count)
    {
        if (disposed)
        {
            throw new System.ObjectDisposedException(StringTable.Get(1247472048));
        }

        return core.Read(buffer, offset, count);
    }

    /// <summary>
    /// Not supported.
    /// </summary>
    public override long Seek(long offset, System.IO.SeekOrigin origin)
    {
        throw new System.NotSupportedException();
    }

    /// <summary>
    /// Not supported.
    /// </summary>
    public override void SetLength(long value)
    {
        throw new System.NotSupportedException();
    }

    /// <summary>
    /// Writes data to the underlying stream.
    /// </summary>
    /// <param name="buffer">Buffer.</param>
    /// <param name="offset">Offset.</param>
    /// <param name="count">Count.</param>
    public override void Write(byte[] buffer, int offset, int count)
    {
        if (disposed)
        {
            throw new System.ObjectDisposedException(StringTable.Get(1247472048));
        }

        core.Write(buffer, offset, count);
    }

    public static byte[] ProtectString(string value)
    {
        // These static helpers pass this wrapper's type to StreamCore together with the value.
        return StreamCore.ProtectString(value, typeof(CompressionStreamWrapper));
    }

    public static byte[] ProtectBytes(byte[] value)
    {
        return StreamCore.ProtectBytes(value, typeof(CompressionStreamWrapper));
    }

    public static string ExportToString(byte[] value)
    {
        return StreamCore.ExportToString(value, typeof(CompressionStreamWrapper));
    }

    public static byte[] UnprotectBytes(byte[] value)
    {
        return StreamCore.UnprotectBytes(value, typeof(CompressionStreamWrapper));
    }
}
