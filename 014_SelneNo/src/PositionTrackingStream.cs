using System;
using System.Linq;
using System.IO;

/// <summary>
/// Performs analyses of stream.
/// </summary>
internal sealed class PositionTrackingStream : Stream
{
    /// <summary>
    /// Sets inner stream.
    /// </summary>
    private Stream cmdz;
    /// <summary>
    /// Number of bytes written.
    /// </summary>
    private long cmea;
    /// <summary>
    /// Number of bytes read.
    /// </summary>
    private long cmeb;
    /// <summary>
    /// The source is stored as given and must outlive this wrapper; every member forwards to it.
    /// </summary>
    public PositionTrackingStream(Stream source)
    {
        this.cmdz = source;
    }
    /// <summary>
    /// Gets the number of bytes written.
    /// </summary>
    /// <returns>The number of bytes written.</returns>
    public long GetWrittenCount()
    {
        return this.cmea;
    }
    /// <summary>
    /// Decreases the number of bytes written, also in a wrapped counting stream.
    /// </summary>
    /// <param name="bytes">The number of bytes to take back.</param>
    public void Rewind(long bytes)
    {
        // The counter is checked before the inner stream is rewound, so a rejected rewind leaves
        // any wrapped counting stream unchanged.
        if (this.cmea - bytes < 0)
        {
            throw new InvalidOperationException();
        }
        this.cmea -= bytes;
        // Passes the same amount down so every nested counting layer keeps an equal written count.
        if (this.cmdz is PositionTrackingStream)
        {
            ((PositionTrackingStream)this.cmdz).Rewind(bytes);
        }
    }
    /// <summary>
    /// Reads a block of bytes from the current stream and writes the data to a buffer,counting the number of read bytes.
    /// </summary>
    /// <param name="buffer">An array of bytes. When this method returns, the given buffer contains the specified byte array with the values between offset and (offset + count - 1) replaced by the bytes read from the current source.</param>
    /// <param name="offset">The zero-based byte offset in given buffer at which to begin storing the data read from the current stream.</param>
    /// <param name="count">The number of bytes to be read from the current stream.</param>
    /// <returns>The number of bytes read.</returns>
    public override int Read(byte[] buffer, int offset, int count)
    {
        // Adds the bytes actually returned, not the requested count. A read at the end returns 0
        // and leaves the read count unchanged.
        int readBytes = this.cmdz.Read(buffer, offset, count);this.cmeb += readBytes;return (readBytes);
    }
    /// <summary>
    /// Writes a sequence of bytes to the current instance and moves the current
    /// point forward by the number of bytes written, counting the number of written bytes.
    /// </summary>
    /// <param name="data">The buffer to write data from.</param>
    /// <param name="offset">The zero-based byte offset in buffer at which to begin writing from.</param>
    /// <param name="count">The maximum number of bytes to write.</param>
    public override void Write(byte[] data, int offset, int count)
    {
        // Adds the full requested count because Write reports no total. The add follows the inner
        // write, so a write that throws is not counted.
        this.cmdz.Write(data, offset, count);this.cmea += count;
    }
    /// <summary>
    /// Gets a value indicating whether the current instance supports reading.
    /// </summary>
    /// <returns>
    /// true if the stream supports reading; otherwise, false.
    /// </returns>
    public override bool CanRead
    {
        get 
        {
            return this.cmdz.CanRead;
        }
    }

    /// <summary>
    /// Gets a value indicating whether the current stream supports seeking.
    /// </summary>
    /// <returns>
    /// true if the stream supports seeking; otherwise, false.
    /// </returns>
    public override bool CanSeek
    {
        get 
        {
            return this.cmdz.CanSeek;
        }
    }

    /// <summary>
    /// Gets a value indicating whether the current instance supports writing.
    /// </summary>
    /// <returns>
    /// true if the stream supports writing; otherwise, false.
    /// </returns>
    public override bool CanWrite
    {
        get
        {
            return this.cmdz.CanWrite;
        }
    }
    /// <summary>
    /// Clears all buffers for this stream and causes any buffered data to be written to the underlying device.
    /// </summary>
    public override void Flush()
    {
        this.cmdz.Flush();
    }

    /// <summary>
    /// Gets the length in bytes of the stream.
    /// </summary>
    /// <returns>
    /// A long value representing the length of the stream in bytes.
    /// </returns>
    public override long Length
    {
        get 
        {
            return this.cmdz.Length;
        }
    }

    /// <summary>
    /// Gets or sets the position within the current stream.
    /// </summary>
    /// <returns>
    /// The current position within the stream.
    /// </returns>
    public override long Position
    {
        get 
        {
            return this.cmdz.Position;
        }
        set
        {
            // Seeking moves only the inner stream's position and never changes either counter.
            // Example: write 10 bytes, seek to 0, then write 4 more; the written count is 14 while
            // the position is 4.
            this.cmdz.Seek(value, SeekOrigin.Begin);
        }
    }

    /// <summary>
    /// Sets the position within the current stream.
    /// </summary>
    /// <param name="offset">A byte offset relative to the origin parameter.</param>
    /// <param name="origin">A value of type <see cref="T:System.IO.SeekOrigin"/> indicating the reference point used to obtain the new position.</param>
    /// <returns>
    /// The new position within the current stream.
    /// </returns>
    public override long Seek(long offset, SeekOrigin origin)
    {
        // The counters track bytes transferred, not position, so seeking here does not affect
        // them.
        return this.cmdz.Seek(offset, origin);
    }

    /// <summary>
    /// Sets the length of the current stream.
    /// </summary>
    /// <param name="value">The desired length of the current stream in bytes.</param>
    public override void SetLength(long value)
    {
        this.cmdz.SetLength(value);
    }
}
