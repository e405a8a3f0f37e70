using System.Diagnostics.CodeAnalysis;
using System.IO;

internal sealed partial class ForwardingWriteStream : StreamWrapper
{
    /// <summary>
    /// This stream receives the buffered bytes only when the wrapper is closed.
    /// </summary>
    private readonly Stream targetStream;

    /// <summary>
    /// Initializes a new instance of the <see cref="ForwardingWriteStream"/> class.
    /// </summary>
    /// <param name="stream">The target stream.</param>
    public ForwardingWriteStream(Stream stream)
        : this()
    {
        // Store target stream
        this.targetStream = stream;
    }

    /// <summary>
    /// Writes a sequence of bytes to the current stream and advances the current position within this stream by the number of bytes written.
    /// </summary>
    /// <param name="buffer">An array of bytes. This method copies <paramref name="count"/> bytes from <paramref name="buffer"/> to the current stream.</param>
    /// <param name="offset">The zero-based byte offset in <paramref name="buffer"/> at which to begin copying bytes to the current stream.</param>
    /// <param name="count">The number of bytes to be written to the current stream.</param>
    /// <exception cref="System.ArgumentException">The sum of <paramref name="offset"/> and <paramref name="count" /> is greater than the buffer length.</exception>
    /// <exception cref="System.ArgumentNullException"><paramref name="buffer"/> is null.</exception>
    /// <exception cref="System.ArgumentOutOfRangeException"><paramref name="offset"/> or <paramref name="count"/> is negative.</exception>
    /// <exception cref="System.IO.IOException">An I/O error occurs.</exception>
    /// <exception cref="System.NotSupportedException">The stream does not support writing.</exception>
    /// <exception cref="System.ObjectDisposedException">
    /// Methods were called after the stream was closed.
    /// </exception>
    public override void Write(byte[] buffer, int offset, int count)
    {
        // Writes go only to the inner buffer; the target sees nothing until Close.
        this.innerStream.Write(buffer, offset, count);
    }

    /// <summary>
    /// When overridden in a derived class, gets a value indicating whether the current stream supports reading.
    /// </summary>
    public override bool CanRead
    {
        get { return false; }
    }

    /// <summary>
    /// When overridden in a derived class, gets a value indicating whether the current stream supports writing.
    /// </summary>
    public override bool CanWrite
    {
        get { return true; }
    }

    /// <summary>
    /// Closes the current stream and releases any resources (such as sockets and file handles) associated with the current stream.
    /// </summary>
    [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
    public override void Close()
    {
        // The copy happens only when there is a target and the buffer can be rewound and read.
        // Otherwise the buffered data is dropped and only the inner stream is closed.
        if (targetStream != null && this.innerStream.CanSeek && this.innerStream.CanRead)
        {
            // copy stream to begin of new stream
            this.innerStream.Seek(0, SeekOrigin.Begin);
            byte[] data = new byte[16384];
            int count;

            while ((count = this.innerStream.Read(data, 0, data.Length)) > 0)
            {
                targetStream.Write(data, 0, count);
            }

            // The target is flushed and closed here, so the wrapper owns its lifetime. Closing the
            // wrapper twice would close the target again.
            targetStream.Flush();
            targetStream.Close();
        }

        // The inner buffer is closed only after the copy, since the copy reads from it.
        this.innerStream.Close();
        base.Close();
    }
}
