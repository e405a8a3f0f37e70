using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Base class of read-only, non-seekable byte streams.
/// </summary>
internal abstract class ByteStreamBase : Stream, IStreamContainer, IOrdinalMapper
{
    public abstract int ReadValue();

    public abstract bool TryReadString(int length, out string value);

    /// <summary>
    /// Initializes a new instance of the <see cref="ByteStreamBase"/> class.
    /// </summary>
    protected ByteStreamBase()
    {
    }

    /// <summary>
    /// Gets a value indicating whether the current stream supports reading.
    /// </summary>
    /// <returns>Always true.</returns>
    public override bool CanRead => true;

    /// <summary>
    /// Gets a value indicating whether the current stream supports seeking.
    /// </summary>
    /// <returns>Always false.</returns>
    public override bool CanSeek => false;

    /// <summary>
    /// Gets a value indicating whether the current stream supports writing.
    /// </summary>
    /// <returns>Always false.</returns>
    public override bool CanWrite => false;

    /// <summary>
    /// Determines whether enough bytes are left in the stream to read a specific number of bytes.
    /// </summary>
    /// <param name="length">The number of bytes to read from the stream.</param>
    /// <returns>true if the stream is not empty and the position plus <paramref name="length"/> does not exceed its length; otherwise, false.</returns>
    /// <exception cref="ArgumentOutOfRangeException"><paramref name="length"/> is a negative number.</exception>
    public virtual bool CanReadAhead(int length)
    {
        if (length < 0)
        {
            throw new ArgumentOutOfRangeException(nameof(length));
        }

        long streamLength = Length;
        // An empty stream always reports false, even for a zero length.
        return streamLength != 0 && Position + length <= streamLength;
    }

    /// <summary>
    /// Returns the number of bytes remained in this stream.
    /// </summary>
    /// <param name="maxSize">The maximum size of the buffer to read.</param>
    /// <returns>The length in bytes.</returns>
    public virtual int MapOrdinal(int maxSize = 0)
    {
        // The cast to int assumes fewer than 2^31 bytes remain.
        int bytesLeft = (int)(Length - Position);
        if (maxSize <= 0)
        {
            return bytesLeft;
        }

        // A positive maxSize caps the result, e.g. 100 bytes left with maxSize 64 gives 64; zero
        // or less means no cap.
        return Math.Min(maxSize, bytesLeft);
    }

    /// <summary>
    /// Shifts back in the stream.
    /// </summary>
    /// <param name="length">Length to shift.</param>
    /// <returns>The new position.</returns>
    public virtual long RewindBy(int length)
    {
        // Negative lengths are treated as zero, so this only moves backwards.
        return Position -= Math.Max(0, length);
    }

    public override void Flush()
    {
        // Stream is read-only
    }

    /// <summary>
    /// Reads all remained bytes form this stream.
    /// </summary>
    /// <returns>Array of bytes.</returns>
    public byte[] ReadAllBytes()
    {
        List<byte> bytes = new List<byte>(16);
        int c;
        // Reads byte by byte until ReadByte reports end of stream with -1.
        while ((c = ReadByte()) != -1)
        {
            bytes.Add((byte)c);
        }

        return bytes.ToArray();
    }

    /// <summary>
    /// Seeking is not supported.
    /// </summary>
    /// <param name="offset">The offset.</param>
    /// <param name="origin">One of the SeekOrigin values.</param>
    /// <exception cref="NotSupportedException">Always thrown.</exception>
    public override long Seek(long offset, SeekOrigin origin)
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// Sets the length of the current stream to the specified value.
    /// </summary>
    /// <param name="value">The value to which to set the length of the stream.</param>
    /// <exception cref="NotSupportedException">Always thrown.</exception>
    public override void SetLength(long value)
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// Writes a sequence of bytes to the current stream.
    /// </summary>
    /// <param name="buffer">An array of bytes.</param>
    /// <param name="offset">The zero-based byte offset in buffer at which to begin copying bytes to the current stream.</param>
    /// <param name="count">The number of bytes to be written to the current stream.</param>
    /// <exception cref="NotSupportedException">Always thrown.</exception>
    public override void Write(byte[] buffer, int offset, int count)
    {
        throw new NotSupportedException();
    }
}
