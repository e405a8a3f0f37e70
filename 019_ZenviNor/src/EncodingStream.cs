/*
 * Wraps a CompressingStream set up for the Zlib format and exposes it as a forward-only Stream.
 * Read, Write and Flush pass straight through to the inner stream, while seeking, Length and
 * setting Position throw NotSupportedException. Read, Write, Flush, CanRead, CanWrite and the
 * setters for flush mode and buffer size throw ObjectDisposedException once Close or Dispose has
 * run. The static helpers hand a byte array or string to a CompressingStream routine, together
 * with a delegate that builds an EncodingStream around whatever stream that routine supplies.
 */
using System;
using System.IO;
using System.Threading;

internal sealed partial class EncodingStream : Stream, IDisposable
{
    /// <summary>
    /// The wrapper keeps no buffer or settings of its own; flush mode, buffer size, lengths and
    /// positions are read from and written to this inner stream's fields.
    /// </summary>
    [DeepSnapshot]
    internal CompressingStream baseStream;

    /// <summary>
    /// Kept so GetCancellationToken can return the last value set; SetCancellationToken also passes
    /// the value to the inner stream.
    /// </summary>
    private CancellationToken cancellationToken;

    /// <summary>
    /// Set only by DisposeCore and never cleared, so a closed wrapper stays closed.
    /// </summary>
    private bool disposed;

    public EncodingStream(Stream stream, CompressionMode4 mode, CompressionLevel level, bool leaveOpen)
    {
        // The format is always Zlib; mode, level and leaveOpen are passed through unchanged.
        baseStream = new CompressingStream(stream, mode, level, CompressionFormat.Zlib, leaveOpen);
    }

    public FlushMode GetInnerSetting()
    {
        return baseStream.dbcm;
    }

    public void SetInnerSetting(FlushMode value)
    {
        if (disposed)
        {
            throw new ObjectDisposedException(ResourceStrings2.GetString(-923383247));
        }

        baseStream.dbcm = value;
    }

    public int GetBufferSize()
    {
        return baseStream.dbcs;
    }

    public void SetBufferSize(int value)
    {
        if (disposed)
        {
            throw new ObjectDisposedException(ResourceStrings2.GetString(-923383247));
        }

        // The buffer size can change only while dbcr on the inner stream is still null; after that
        // the call is rejected.
        if (baseStream.dbcr != null)
        {
            throw new pet(ResourceStrings2.GetString(-923383268));
        }

        // Sizes below 128 are rejected: 64 throws, 128 is accepted. No upper limit is checked
        // here.
        if (value < 128)
        {
            throw new pet(string.Format(ResourceStrings2.GetString(-923382845), value));
        }

        baseStream.dbcs = value;
    }

    public long GetInnerLength()
    {
        return baseStream.dbck.aksl();
    }

    public long GetInnerPosition()
    {
        return baseStream.dbck.akst();
    }

    public CancellationToken GetCancellationToken()
    {
        return cancellationToken;
    }

    public void SetCancellationToken(CancellationToken value)
    {
        // The inner stream is updated before the field, so if that call throws, the stored token
        // keeps its old value.
        baseStream.on83eDWPGzICZjYauDg(value);
        cancellationToken = value;
    }

    public override void Close()
    {
        // Calling Close twice, or after Dispose, closes the inner stream only once, because
        // DisposeCore checks the disposed flag.
        DisposeCore(true);
        GC.SuppressFinalize(this);
    }

    protected void DisposeCore(bool disposing)
    {
        if (!disposed)
        {
            // When disposing is false, the inner stream is left alone and only the flag is set.
            if (disposing && baseStream != null)
            {
                baseStream.Close();
            }

            disposed = true;
        }
    }

    public override bool CanRead
    {
        get
        {
            if (disposed)
            {
                throw new ObjectDisposedException(ResourceStrings2.GetString(-923383247));
            }

            // Reports the capability of the inner stream's dbcu member, not of the inner stream
            // object itself.
            return baseStream.dbcu.CanRead;
        }
    }

    /// <summary>
    /// Always false, matching Seek, SetLength, Length and the Position setter, which all throw.
    /// </summary>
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
            if (disposed)
            {
                throw new ObjectDisposedException(ResourceStrings2.GetString(-923383247));
            }

            return baseStream.dbcu.CanWrite;
        }
    }

    public override void Flush()
    {
        if (disposed)
        {
            throw new ObjectDisposedException(ResourceStrings2.GetString(-923383247));
        }

        baseStream.Flush();
    }

    public override long Length
    {
        get
        {
            throw new NotSupportedException();
        }
    }

    public override long Position
    {
        get
        {
            // In writer mode this reports the same value as GetInnerPosition, and in reader mode
            // the same value as GetInnerLength; any other mode gives 0. No disposed check is made
            // here.
            if (baseStream.dbcl == CompressingStream.CompressionMode2.Writer)
            {
                return baseStream.dbck.akst();
            }

            if (baseStream.dbcl == CompressingStream.CompressionMode2.Reader)
            {
                return baseStream.dbck.aksl();
            }

            return 0L;
        }
        set
        {
            throw new NotSupportedException();
        }
    }

    public override int Read(byte[] buffer, int offset, int count)
    {
        if (disposed)
        {
            throw new ObjectDisposedException(ResourceStrings2.GetString(-923383247));
        }

        return baseStream.Read(buffer, offset, count);
    }

    public override long Seek(long offset, SeekOrigin origin)
    {
        throw new NotSupportedException();
    }

    public override void SetLength(long value)
    {
        throw new NotSupportedException();
    }

    public override void Write(byte[] buffer, int offset, int count)
    {
        if (disposed)
        {
            throw new ObjectDisposedException(ResourceStrings2.GetString(-923383247));
        }

        baseStream.Write(buffer, offset, count);
    }

    /// <summary>
    /// Same as Write but takes a ByteBuffer10, which is forwarded to a separate routine on the
    /// inner stream.
    /// </summary>
    public void WriteBuffer(ByteBuffer10 buffer, int offset, int count)
    {
        if (disposed)
        {
            throw new ObjectDisposedException(ResourceStrings2.GetString(-923383247));
        }

        baseStream.ihLyPjPnHFEea(buffer, offset, count);
    }

    public static byte[] DecodeFromString(string text)
    {
        // This helper and DecodeBytes pass the three-parameter factory CreateStreamWithOptions;
        // DecodeToString and EncodeBytes pass the two-parameter CreateStream.
        return CompressingStream.dbdl(text, new CompressingStream.StreamFactoryWithContext(CreateStreamWithOptions));
    }

    public static byte[] DecodeBytes(byte[] data)
    {
        return CompressingStream.dbdn(data, new CompressingStream.StreamFactoryWithContext(CreateStreamWithOptions));
    }

    public static string DecodeToString(byte[] data)
    {
        return CompressingStream.dbdm(data, new CompressingStream.StreamFactory(CreateStream));
    }

    public static byte[] EncodeBytes(byte[] data)
    {
        return CompressingStream.dbdo(data, new CompressingStream.StreamFactory(CreateStream));
    }

    /// <summary>
    /// Used only as delegate targets, so the CompressingStream routine chooses the stream, mode and
    /// level.
    /// </summary>
    internal static Stream CreateStreamWithOptions(Stream stream, CompressionMode4 mode, CompressionLevel level)
    {
        return new EncodingStream(stream, mode, level);
    }

    internal static Stream CreateStream(Stream stream, CompressionMode4 mode)
    {
        return new EncodingStream(stream, mode);
    }

    /// <summary>
    /// Hides Stream.Dispose with new. Through a Stream reference, Stream.Dispose runs instead and
    /// calls the overridden Close, so both paths reach DisposeCore(true).
    /// </summary>
    public new void Dispose()
    {
        DisposeCore(true);
        GC.SuppressFinalize(this);
    }
}
