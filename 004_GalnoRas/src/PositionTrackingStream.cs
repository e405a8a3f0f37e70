using System;
using System.IO;
using System.Linq;

/// <summary>
/// Wraps a stream and records the furthest position reached by reading.
/// </summary>
internal sealed class PositionTrackingStream : Stream
{
    #region Private Fields

    /// <summary>
    /// Every member delegates to this stream. No Dispose override exists here, so disposing the
    /// wrapper does not close the source.
    /// </summary>
    private readonly Stream _source;
    /// <summary>
    /// This is the furthest absolute position seen after a read. It starts at 0 and never
    /// decreases, even when Position or Seek moves backwards.
    /// </summary>
    private long _maxReadPosition;

    #endregion

    #region Constructors and Destructor

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="source">Basic <see cref="Stream"/> instance to read data from.</param>
    public PositionTrackingStream(Stream source)
    {
        // There is no null check. A null source fails on the first member access with a
        // NullReferenceException.
        _source = source;
    }

    #endregion

    #region Overrides Properties

    /// <summary> 
    /// Gets a value indicating whether the current stream supports reading.
    /// </summary>
    /// <returns> 
    /// true if the stream supports reading; otherwise, false.
    /// </returns>
    public override bool CanRead
    {
        get { return _source.CanRead; }
    }

    /// <summary> 
    /// Gets a value indicating whether the current stream supports seeking.
    /// </summary>
    /// <returns> 
    /// true if the stream supports seeking; otherwise, false.
    /// </returns>
    public override bool CanSeek
    {
        get { return _source.CanSeek; }
    }

    /// <summary> 
    /// Gets a value indicating whether the current stream supports writing.
    /// </summary>
    /// <returns> 
    /// true if the stream supports writing; otherwise, false.
    /// </returns>
    public override bool CanWrite
    {
        get { return _source.CanWrite; }
    }

    /// <summary> 
    /// Gets the length in bytes of the stream.
    /// </summary>
    /// <returns> 
    /// A long value representing the length of the stream in bytes.
    /// </returns>
    /// <exception cref="T:System.IO.IOException">
    /// An I/O error occurs.
    /// </exception>
    public override long Length
    {
        get { return _source.Length; }
    }

    /// <summary>
    /// Gets the furthest position reached by reading.
    /// </summary>
    /// <returns>The furthest read position.</returns>
    public long GetHighWaterMark()
    {
        // Only Read and ReadByte raise this value. A position reached only by Write, Seek,
        // SetLength or setting Position is not counted until a read happens there.
        return _maxReadPosition;
    }

    /// <summary> 
    /// Gets or sets the position within the current stream.
    /// </summary>
    /// <returns> 
    /// The current position within the stream.
    /// </returns>
    /// <exception cref="T:System.IO.IOException">
    /// An I/O error occurs.
    /// </exception>
    /// <exception cref="T:System.NotSupportedException">
    /// The stream does not support seeking.
    /// </exception>
    /// <exception cref="T:System.ObjectDisposedException">
    /// Methods were called after the stream was closed.
    /// </exception>
    public override long Position
    {
        get { return _source.Position; }
        // Setting the position leaves the high-water mark unchanged.
        set { _source.Position = value; }
    }

    #endregion

    #region Overrides Methods

    /// <summary> 
    /// Clears all buffers for this stream and causes any buffered data to be written to the underlying device.
    /// </summary>
    /// <exception cref="T:System.IO.IOException">
    /// An I/O error occurs.
    /// </exception>
    public override void Flush()
    {
        _source.Flush();
    }

    /// <summary> 
    /// Reads a sequence of bytes from the current stream and advances the position within the stream by the
    /// number of bytes read.
    /// </summary>
    /// <returns> 
    /// The total number of bytes read into the buffer. This can be less than the number of bytes requested
    /// if that many bytes are not currently available, or zero (0) if the end of the stream has been reached.
    /// </returns>
    /// <param name="buffer">
    /// An array of bytes. When this method returns, the buffer contains the specified byte array with the 
    /// values between offset and (offset + count - 1) replaced by the bytes read from the current source.
    /// </param>
    /// <param name="offset">
    /// The zero-based byte offset in buffer at which to begin storing the data read from the current stream.
    /// </param>
    /// <param name="count">The maximum number of bytes to be read from the current stream.</param>
    /// <exception cref="T:System.ArgumentException">
    /// The sum of offset and count is larger than the buffer length.
    /// </exception>
    /// <exception cref="T:System.ArgumentNullException">
    /// buffer is null.
    /// </exception>
    /// <exception cref="T:System.ArgumentOutOfRangeException">
    /// offset or count is negative.
    /// </exception>
    /// <exception cref="T:System.IO.IOException">
    /// An I/O error occurs.
    /// </exception>
    /// <exception cref="T:System.NotSupportedException">
    /// The stream does not support reading.
    /// </exception>
    /// <exception cref="T:System.ObjectDisposedException">
    /// Methods were called after the stream was closed.
    /// </exception>
    public override int Read(byte[] buffer, int offset, int count)
    {
        // The mark is taken from the source position after the read, not from offset + count, so
        // it counts only bytes actually consumed. For example, at position 100 a request for 50
        // bytes that returns 20 gives a mark of 120. Position is read after every call, so a
        // source whose Position getter throws makes this method throw after the data was consumed.
        var result = _source.Read(buffer, offset, count);
        long newPosition = _source.Position;

        // Keeping the maximum makes the mark monotonic. After seeking back to 10 and reading 5
        // bytes, an earlier mark of 120 stays 120.
        if (newPosition > _maxReadPosition)
            _maxReadPosition = newPosition;

        return result;
    }

    /// <summary>
    /// Reads a byte from the stream and advances the position within the stream  by one byte,
    /// or returns -1 if at the end of the stream.
    /// </summary>
    /// <returns>The unsigned byte cast to an Int32, or -1 if at the end of the stream.</returns>
    public override int ReadByte()
    {
        // At end of stream ReadByte returns -1 without advancing the position, so the mark does
        // not change.
        var result = _source.ReadByte();
        long newPosition = _source.Position;

        if (newPosition > _maxReadPosition)
            _maxReadPosition = newPosition;

        return result;
    }

    /// <summary> 
    /// Sets the position within the current stream.
    /// </summary>
    /// <returns> 
    /// The new position within the current stream.
    /// </returns>
    /// <param name="origin">
    /// A value of type <see cref="SeekOrigin"/> indicating the reference point used to obtain the new position.
    /// </param>
    /// <param name="offset">
    /// A byte offset relative to the origin parameter.
    /// </param>
    /// <exception cref="T:System.IO.IOException">
    /// An I/O error occurs.
    /// </exception>
    /// <exception cref="T:System.NotSupportedException">
    /// The stream does not support seeking, such as if the stream is constructed from a pipe or console output.
    /// </exception>
    /// <exception cref="T:System.ObjectDisposedException">
    /// Methods were called after the stream was closed.
    /// </exception>
    public override long Seek(long offset, SeekOrigin origin)
    {
        // Seeking past the mark does not move it; only a later read does.
        return _source.Seek(offset, origin);
    }

    /// <summary> 
    /// Sets the length of the current stream.
    /// </summary>
    /// <param name="value">The desired length of the current stream in bytes.</param>
    /// <exception cref="T:System.IO.IOException">
    /// An I/O error occurs.
    /// </exception>
    /// <exception cref="T:System.NotSupportedException">
    /// The stream does not support both writing and seeking.
    /// </exception>
    /// <exception cref="T:System.ObjectDisposedException">
    /// Methods were called after the stream was closed.
    /// </exception>
    public override void SetLength(long value)
    {
        // Shrinking the length below the mark leaves the mark as is, so it can exceed Length.
        _source.SetLength(value);
    }

    /// <summary> 
    /// Writes a sequence of bytes to the current stream and advances the current position within this stream 
    /// by the number of bytes written.
    /// </summary>
    /// <param name="buffer">
    /// An array of bytes. This method copies count bytes from buffer to the current stream.
    /// </param>
    /// <param name="offset">
    /// The zero-based byte offset in buffer at which to begin copying bytes to the current stream.
    /// </param>
    /// <param name="count">The number of bytes to be written to the current stream.</param>
    /// <exception cref="T:System.ArgumentException">
    /// The sum of offset and count is greater than the buffer length.
    /// </exception>
    /// <exception cref="T:System.ArgumentNullException">
    /// buffer is null.
    /// </exception>
    /// <exception cref="T:System.ArgumentOutOfRangeException">
    /// offset or count is negative.
    /// </exception>
    /// <exception cref="T:System.IO.IOException">
    /// An I/O error occurs.
    /// </exception>
    /// <exception cref="T:System.NotSupportedException">
    /// The stream does not support writing.
    /// </exception>
    /// <exception cref="T:System.ObjectDisposedException">
    /// Methods were called after the stream was closed.
    /// </exception>
    public override void Write(byte[] buffer, int offset, int count)
    {
        // Writes advance the source position but never the mark.
        _source.Write(buffer, offset, count);
    }

    #endregion
}
