/*
 * Stream adapter that reads or writes through a StreamCore configured for the Zlib flavor. It
 * forwards reads, writes and flushes, and refuses seeking and length. Flush mode and block size
 * are read and set through the core, and the block size can change only before the core allocates
 * its working buffer. Static helpers process whole strings or byte arrays in one call.
 */
using System;

internal sealed class WrappedStream : System.IO.Stream
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal StreamCore core;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool disposed;

    public WrappedStream(System.IO.Stream s, CodecMode mode) : this(s, mode, CompressionLevel2.Default, false)
    {
    }

    public WrappedStream(System.IO.Stream s, CodecMode mode, CompressionLevel2 level)
        : this(s, mode, level, false)
    {
    }

    public WrappedStream(System.IO.Stream s, CodecMode mode, bool leave)
        : this(s, mode, CompressionLevel2.Default, leave)
    {
    }

    /// <summary>
    /// The shorter constructors fall back to CompressionLevel2.Default and a leave flag of false;
    /// the core receives leave as given.
    /// </summary>
    public WrappedStream(System.IO.Stream s, CodecMode mode, CompressionLevel2 level, bool leave)
    {
        this.core = new StreamCore(s, mode, level, StreamFlavor.Zlib, leave);
    }

    public FlushMode GetSettings()
    {
        return this.core.FlushSetting;
    }

    public void SetSettings(FlushMode setting)
    {
        if (this.disposed)
        {
            throw new System.ObjectDisposedException(StringTable.GetString(1247463678));
        }

        this.core.FlushSetting = setting;
    }

    public int GetBlockSize()
    {
        return this.core.BufferSize;
    }

    public void SetBlockSize(int d)
    {
        if (this.disposed)
        {
            throw new System.ObjectDisposedException(StringTable.GetString(1247463678));
        }

        // Block size is fixed once the working buffer exists, and values under 128 are rejected.
        // For example, 64 throws, while 128 is accepted.
        if (this.core.WorkingBuffer != null)
        {
            throw new DataFormatException(StringTable.GetString(1247472036));
        }

        if (d < 128)
        {
            throw new DataFormatException(string.Format(StringTable.GetString(1247471987), d));
        }

        this.core.BufferSize = d;
    }

    /// <summary>
    /// Returns the codec's running total of bytes taken in, not a seekable offset. GetEndOffset
    /// returns the total of bytes put out.
    /// </summary>
    public long GetStartOffset()
    {
        return this.core.Codec.GetTotalBytesIn();
    }

    public long GetEndOffset()
    {
        return this.core.Codec.GetTotalBytesOut();
    }

    /// <summary>
    /// base.Dispose runs first. The core is closed only on an explicit dispose and only once,
    /// because disposed is set after the first pass.
    /// </summary>
    protected override void Dispose(bool d)
    {
        base.Dispose(d);

        if (!this.disposed)
        {
            if (d && this.core != null)
            {
                this.core.Close();
            }

            this.disposed = true;
        }
    }

    /// <summary>
    /// CanRead and CanWrite reflect the wrapped base stream and throw once the stream is disposed.
    /// </summary>
    public override bool CanRead
    {
        get
        {
            if (this.disposed)
            {
                throw new System.ObjectDisposedException(StringTable.GetString(1247463678));
            }

            return this.core.BaseStream.CanRead;
        }
    }

    public override bool CanSeek => false;

    public override bool CanWrite
    {
        get
        {
            if (this.disposed)
            {
                throw new System.ObjectDisposedException(StringTable.GetString(1247463678));
            }

            return this.core.BaseStream.CanWrite;
        }
    }

    public override void Flush()
    {
        if (this.disposed)
        {
            throw new System.ObjectDisposedException(StringTable.GetString(1247463678));
        }

        this.core.Flush();
    }

    public override long Length => throw new NotSupportedException();

    /// <summary>
    /// Position mirrors the codec counters: bytes out for a writer, bytes in for a reader, and zero
    /// for any other mode. It cannot be set.
    /// </summary>
    public override long Position
    {
        get
        {
            if (this.core.Mode == StreamCore.StreamMode.Writer)
            {
                return this.core.Codec.GetTotalBytesOut();
            }

            if (this.core.Mode == StreamCore.StreamMode.Reader)
            {
                return this.core.Codec.GetTotalBytesIn();
            }

            return 0;
        }
        set => throw new NotSupportedException();
    }

    public override int Read(byte[] d, int s, int c)
    {
        if (disposed)
        {
            throw new System.ObjectDisposedException(StringTable.GetString(1247463678));
        }

        return this.core.Read(d, s, c);
    }

    public override long Seek(long d, System.IO.SeekOrigin origin)
    {
        throw new NotSupportedException();
    }

    public override void SetLength(long d)
    {
        throw new NotSupportedException();
    }

    public override void Write(byte[] d, int s, int c)
    {
        if (disposed)
        {
            throw new System.ObjectDisposedException(StringTable.GetString(1247463678));
        }

        this.core.Write(d, s, c);
    }

    /// <summary>
    /// Each helper handles the whole input in one StreamCore call and passes this type for the core
    /// to use.
    /// </summary>
    public static byte[] EncodeText(string d)
    {
        return StreamCore.CompressString(d, typeof(WrappedStream));
    }

    public static byte[] EncodeBytes(byte[] d)
    {
        return StreamCore.CompressBuffer(d, typeof(WrappedStream));
    }

    public static string DecodeText(byte[] d)
    {
        return StreamCore.UncompressString(d, typeof(WrappedStream));
    }

    public static byte[] DecodeBytes(byte[] d)
    {
        return StreamCore.UncompressBuffer(d, typeof(WrappedStream));
    }
}
