using System.IO;

/// <summary>
/// Stream that converts samples while reading and writing.
/// </summary>
internal sealed class TransformingStream : StreamWrapper
{
    /// <summary>
    /// Sample format.
    /// </summary>
    readonly SampleFormat format;

    /// <summary>
    /// Initializes a new instance of the <see cref="TransformingStream"/> class.
    /// </summary>
    /// <param name="format">Sample format.</param>
    /// <param name="stream">Input stream.</param>
    /// <param name="position">Initial stream position.</param>
    /// <param name="length">Stream length.</param>
    /// <param name="leaveOpen">Do not close input stream or not.</param>
    /// <param name="bufferedOutput">Use buffered output or not.</param>
    /// <param name="bufferedInput">Use buffered input or not.</param>
    /// <param name="disposeInner">Base stream dispose option.</param>
    public TransformingStream(
        SampleFormat format,
        Stream stream,
        long position = 0L,
        long length = -1L,
        bool leaveOpen = false,
        bool bufferedOutput = true,
        bool bufferedInput = true,
        bool disposeInner = true)
        : base(stream, position, length, leaveOpen, bufferedOutput, bufferedInput, disposeInner)
    {
        this.format = format;
    }

    /// <inheritdoc/>
    public override int ReadByte()
    {
        int value = base.ReadByte();

        if (value != -1)
        {
            // The end-of-stream marker -1 is returned without conversion.
            return StreamFilter.d(this.format, (byte)value);
        }
            
        return value;
    }

    /// <inheritdoc/>
    public override int Read(byte[] buffer, int offset, int count)
    {
        int read = base.Read(buffer, offset, count);
        // All count bytes are converted even when fewer were read, so bytes past the read count
        // are changed too.
        StreamFilter.d(this.format, buffer, offset, count);

        return read;
    }

    /// <summary>
    /// Writes a sequence of bytes to the current stream and
    /// advances the current position within this stream by
    /// the number of bytes written.
    /// </summary>
    /// <param name="buffer">Buffer containing data to write to the stream.</param>
    /// <param name="offset">0-based byte offset in buffer at which to begin writing.</param>
    /// <param name="count">Number of bytes to write.</param>
    public override void Write(byte[] buffer, int offset, int count)
    {
        // The caller's buffer is converted in place before writing, so its contents change.
        StreamFilter.d(this.format, buffer, offset, count);
        base.Write(buffer, offset, count);
    }
}
