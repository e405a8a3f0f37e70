using System;

/// <summary>
/// Base for forward-only, read-only streams. A derived class must override ReadByte: the base
/// Stream.ReadByte calls Read, and Read here calls ReadByte, so leaving both as they are recurses
/// without end.
/// </summary>
internal abstract class ReadOnlyStream : System.IO.Stream
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ReadOnlyStream"/> class.
    /// </summary>
    protected ReadOnlyStream()
    {
    }

    /// <summary>
    /// When overridden in a derived class, gets a value indicating whether the current stream supports reading.
    /// </summary>
    /// <returns>true if the stream supports reading; otherwise, false.</returns>
    public sealed override bool CanRead => true;

    /// <summary>
    /// When overridden in a derived class, gets a value indicating whether the current stream supports seeking.
    /// </summary>
    /// <returns>true if the stream supports seeking; otherwise, false.</returns>
    public sealed override bool CanSeek => false;

    /// <summary>
    /// When overridden in a derived class, gets a value indicating whether the current stream supports writing.
    /// </summary>
    /// <returns>true if the stream supports writing; otherwise, false.</returns>
    public sealed override bool CanWrite => false;

    /// <summary>
    /// Copies this stream to <paramref name="destination"/> using the shared stream helpers.
    /// </summary>
    public override System.Threading.Tasks.Task CopyToAsync(
        System.IO.Stream destination, int bufferSize, System.Threading.CancellationToken cancellationToken)
    {
        return StreamUtilities.CopyToAsync(
            this, destination, bufferSize, cancellationToken);
    }

    /// <summary>
    /// You call the Flush method to flush any data in intermediate buffers to the underlying stream.
    /// </summary>
    public sealed override void Flush()
    {
    }

    /// <summary>
    /// When overridden in a derived class, gets the length in bytes of the stream.
    /// </summary>
    /// <exception cref="T:System.NotSupportedException">Always thrown</exception>
    public sealed override long Length => throw new System.NotSupportedException();

    /// <summary>
    /// When overridden in a derived class, gets or sets the position within the current stream.
    /// </summary>
    /// <exception cref="T:System.NotSupportedException">Always thrown</exception>
    public sealed override long Position
    {
        // Position throws on get and on set because CanSeek is false.
        get => throw new System.NotSupportedException();
        set => throw new System.NotSupportedException();
    }

    /// <summary>
    /// Reads at most <paramref name="count" /> bytes, one at a time through <see cref="System.IO.Stream.ReadByte"/>.
    /// </summary>
    public override int Read(byte[] buffer, int offset, int count)
    {
        StreamUtilities.ValidateRange(buffer, offset, count);

        int bytesRead = 0;

        // An IOException raised after at least one byte is swallowed so that the bytes already
        // copied are returned. Only a failure on the very first byte is rethrown.
        try
        {
            while (bytesRead < count)
            {
                int oneByte = ReadByte();

                // A negative value marks end of stream, and the partial count is returned. The
                // result is 0 only when no byte was left or count was 0.
                if (oneByte < 0)
                    break;

                buffer[offset + bytesRead++] = (byte)oneByte;
            }
        }
        catch (System.IO.IOException)
        {
            if (bytesRead == 0)
                throw;
        }

        return bytesRead;
    }

    /// <summary>
    /// When overridden in a derived class, sets the position within the current stream.
    /// </summary>
    /// <exception cref="T:System.NotSupportedException">Always thrown</exception>
    public sealed override long Seek(long offset, System.IO.SeekOrigin origin)
    {
        throw new System.NotSupportedException();
    }

    /// <summary>
    /// When overridden in a derived class, sets the length of the current stream.
    /// </summary>
    /// <exception cref="T:System.NotSupportedException">Always thrown</exception>
    public sealed override void SetLength(long value)
    {
        throw new System.NotSupportedException();
    }

    /// <summary>
    /// When overridden in a derived class, writes a sequence of bytes to the current stream and advances the current position within this stream by the number of bytes written.
    /// </summary>
    /// <exception cref="T:System.NotSupportedException">Always thrown</exception>
    public sealed override void Write(byte[] buffer, int offset, int count)
    {
        throw new System.NotSupportedException();
    }
}

/// <summary>
/// Value node that yields no result.
/// </summary>
internal sealed class EmptyResultProvider : ValueNodeBase
{
    public EmptyResultProvider()
    {
    }

    /// <summary>
    /// Always returns null.
    /// </summary>
    /// <param name="container">The layout context.</param>
    public override AnchorResult Evaluate(TextLayoutContext container)
    {
        // Null stands for "no result", so callers of Evaluate must accept null.
        return null;
    }
}
