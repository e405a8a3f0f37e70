using System;
using System.IO;

internal sealed partial class CompressedStream : Stream, IDisposable
{
    /// <summary>
    /// All reading, writing, flushing and position queries go through this encoder.
    /// </summary>
    internal DeflateEncoder Encoder;
    /// <summary>
    /// Read, Write, Flush, CanRead and CanWrite throw ObjectDisposedException once this is true.
    /// Length, Position and CanSeek do not check it.
    /// </summary>
    private bool m_isDisposed;

    /// <summary>
    /// Initializes a new instance of the <see cref="CompressedStream"/> class.
    /// </summary>
    /// <param name="stream">The stream.</param>
    /// <param name="mode">The mode.</param>
    public CompressedStream(Stream stream, IStreamSink mode)
        : this(stream, mode, CompressionLevel.Default, false)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CompressedStream"/> class.
    /// </summary>
    /// <param name="stream">The stream.</param>
    /// <param name="mode">The mode.</param>
    /// <param name="level">The compression level.</param>
    public CompressedStream(Stream stream, IStreamSink mode, CompressionLevel level)
        : this(stream, mode, level, false)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CompressedStream"/> class.
    /// </summary>
    /// <param name="stream">The stream.</param>
    /// <param name="mode">The mode.</param>
    /// <param name="leaveOpen">if set to <c>true</c> [leave open].</param>
    public CompressedStream(Stream stream, IStreamSink mode, bool leaveOpen)
        : this(stream, mode, CompressionLevel.Default, leaveOpen)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CompressedStream"/> class.
    /// </summary>
    /// <param name="stream">The stream.</param>
    /// <param name="mode">The mode.</param>
    /// <param name="level">The compression level.</param>
    /// <param name="leaveOpen">if set to <c>true</c> [leave open].</param>
    public CompressedStream(Stream stream, IStreamSink mode, CompressionLevel level, bool leaveOpen)
    {
        // Every constructor ends here. The format flag is always Deflate; an omitted level
        // defaults to CompressionLevel.Default and an omitted leaveOpen to false.
        Encoder = new DeflateEncoder(stream, mode, level, StreamFlags.Deflate, leaveOpen);
    }

    /// <summary>
    /// Close and Dispose take the same path, so calling either one has the same effect.
    /// </summary>
    public override void Close()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    #region Overrides of Stream

    /// <summary>
    /// When overridden in a derived class, gets a value indicating whether the current stream supports reading.
    /// </summary>
    /// <value></value>
    /// <returns>true if the stream supports reading; otherwise, false.
    /// </returns>
    public override bool CanRead
    {
        // Reports the base stream's ability, not whether the encoder is in reader mode.
        get
        {
            if (m_isDisposed)
            {
                throw new ObjectDisposedException(nameof(Stream));
            }
            return Encoder.BaseStream.CanRead;
        }
    }

    /// <summary>
    /// When overridden in a derived class, gets a value indicating whether the current stream supports seeking.
    /// </summary>
    /// <value></value>
    /// <returns>true if the stream supports seeking; otherwise, false.
    /// </returns>
    public override bool CanSeek
    {
        // Seeking is never supported; Seek, SetLength and the Position setter all throw
        // NotSupportedException.
        get { return false; }
    }

    /// <summary>
    /// When overridden in a derived class, gets a value indicating whether the current stream supports writing.
    /// </summary>
    /// <value></value>
    /// <returns>true if the stream supports writing; otherwise, false.
    /// </returns>
    public override bool CanWrite
    {
        get
        {
            if (m_isDisposed)
            {
                throw new ObjectDisposedException(nameof(Stream));
            }

            // Reports the base stream's ability, not whether the encoder is in writer mode.
            return Encoder.BaseStream.CanWrite;
        }
    }

    /// <summary>
    /// When overridden in a derived class, clears all buffers for this stream and causes any buffered data to be written to the underlying device.
    /// </summary>
    public override void Flush()
    {
        if (m_isDisposed)
        {
            throw new ObjectDisposedException(nameof(Stream));
        }
        else
        {
            // Delegates to the encoder; the base stream is not flushed directly here.
            Encoder.Flush();
        }
    }

    /// <summary>
    /// When overridden in a derived class, gets the length in bytes of the stream.
    /// </summary>
    /// <value></value>
    /// <returns>A long value representing the length of the stream in bytes.</returns>
    public override long Length
    {
        get
        {
            // Only reader mode takes a length from the codec; writer mode and any other mode
            // report 0, so Length is not the written size.
            if (Encoder.Mode == DeflateEncoder.StreamMode.Reader)
            {
                return Encoder.Codec.GetLength();
            }
            else
            {
                return 0;
            }
        }
    }

    /// <summary>
    /// When overridden in a derived class, gets or sets the position within the current stream.
    /// </summary>
    /// <value></value>
    /// <returns>The current position within the stream.</returns>
    public override long Position
    {
        get
        {
            // Writer mode reports the output position, reader mode the input position, and any
            // other mode 0.
            if (Encoder.Mode == DeflateEncoder.StreamMode.Writer)
            {
                return Encoder.Codec.GetOutputPosition();
            }
            else if (Encoder.Mode == DeflateEncoder.StreamMode.Reader)
            {
                return Encoder.Codec.GetInputPosition();
            }
            else
            {
                return 0;
            }
        }
        set
        {
            // The stream is forward-only, so the position can be read but never set.
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// When overridden in a derived class, reads a sequence of bytes from the current stream and advances the position within the stream by the number of bytes read.
    /// </summary>
    /// <param name="buffer">An array of bytes. When this method returns, the buffer contains the specified byte array with the values between offset and (offset + count - 1) replaced by the bytes read from the current source.</param>
    /// <param name="offset">The zero-based byte offset in buffer at which to begin storing the data read from the current stream.</param>
    /// <param name="count">The maximum number of bytes to be read from the current stream.</param>
    /// <returns>
    /// The total number of bytes read into the buffer. This can be less than the number of bytes requested if that many bytes are not currently available, or zero (0) if the end of the stream has been reached.
    /// </returns>
    public override int Read(byte[] buffer, int offset, int count)
    {
        if (m_isDisposed)
        {
            throw new ObjectDisposedException("Stream");
        }

        // Reading is delegated as is; buffer, offset and count are not checked here.
        return Encoder.Read(buffer, offset, count);
    }

    /// <summary>
    /// When overridden in a derived class, sets the position within the current stream.
    /// </summary>
    /// <param name="offset">A byte offset relative to the origin parameter.</param>
    /// <param name="origin">A value of type <see cref="T:System.IO.SeekOrigin"/> indicating the reference point used to obtain the new position.</param>
    /// <returns>
    /// The new position within the current stream.
    /// </returns>
    public override long Seek(long offset, SeekOrigin origin)
    {
        // Always throws, matching CanSeek returning false.
        throw new NotSupportedException();
    }

    /// <summary>
    /// When overridden in a derived class, sets the length of the current stream.
    /// </summary>
    /// <param name="value">The desired length of the current stream in bytes.</param>
    public override void SetLength(long value)
    {
        // Always throws, since the length depends on the encoder mode.
        throw new NotSupportedException();
    }

    /// <summary>
    /// When overridden in a derived class, writes a sequence of bytes to the current stream and advances the current position within this stream by the number of bytes written.
    /// </summary>
    /// <param name="buffer">An array of bytes. This method copies <paramref name="count"/> bytes from buffer to the current stream.</param>
    /// <param name="offset">The zero-based byte offset in buffer at which to begin copying bytes to the current stream.</param>
    /// <param name="count">The number of bytes to be written to the current stream.</param>
    public override void Write(byte[] buffer, int offset, int count)
    {
        if (m_isDisposed)
        {
            throw new ObjectDisposedException("Stream");
        }

        // Buffer, offset and count pass to the encoder without checks here.
        Encoder.Write(buffer, offset, count);
    }
    #endregion

    /// <summary>
    /// Same steps as Close: Dispose(true), then the finalizer is suppressed.
    /// </summary>
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
}
