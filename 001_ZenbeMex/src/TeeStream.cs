using System.Diagnostics;
using System.IO;

/// <summary>
/// A read-only stream that copies every byte read from the input stream to the output stream.
/// </summary>
internal sealed class TeeStream : ReadOnlyStream
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly System.IO.Stream inputStream;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly System.IO.Stream outputStream;

    /// <summary>
    /// Initializes a new instance of the <see cref="TeeStream"/> class.
    /// </summary>
    /// <param name="input">The input stream.</param>
    /// <param name="output">The output stream.</param>
    public TeeStream(System.IO.Stream input, System.IO.Stream output)
    {
        inputStream = input;
        outputStream = output;
    }

    /// <summary>
    /// Releases unmanaged and managed resources.
    /// </summary>
    /// <param name="disposing">
    /// <b>true</b> to release both managed and unmanaged resources; 
    /// <b>false</b> to release only unmanaged resources.
    /// </param>
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            // Disposing the tee also disposes both wrapped streams, so neither may be used after
            // this object is disposed.
            inputStream.Dispose();
            outputStream.Dispose();
        }

        base.Dispose(disposing);
    }

    /// <summary>
    /// Reads a sequence of bytes from the input stream and advances the position within this stream by the number of bytes read.
    /// Every read byte is copied to the output stream.
    /// </summary>
    /// <param name="buffer">An array of bytes. This area is used to store the bytes from the stream.</param>
    /// <param name="offset">The byte offset in <paramref name="buffer"/> at which to begin storing data from the stream.</param>
    /// <param name="count">The maximum number of bytes to be read from the stream.</param>
    /// <returns>The total number of bytes read into the <paramref name="buffer"/>. If the total is zero,
    /// the end of the stream has been reached.</returns>
    public override int Read(byte[] buffer, int offset, int count)
    {
        // The copy is written only after the read returns, so if the output write throws, the
        // input has already advanced.
        int bytes = inputStream.Read(buffer, offset, count);
        // Only the bytes actually returned are copied; a zero-byte read at the end of the stream
        // writes nothing.
        if (bytes > 0)
            outputStream.Write(buffer, offset, bytes);

        return bytes;
    }

    /// <summary>
    /// Reads the next byte from the input stream and advances the position within the stream by one byte, or returns -1 if at the end of the stream.
    /// Copy returned byte to the output stream.
    /// </summary>
    /// <returns>The unsigned byte cast to an Int32, or -1 if at the end of the stream.</returns>
    public override int ReadByte()
    {
        int res = inputStream.ReadByte();

        // ReadByte returns -1 at the end of the stream and writes nothing then; any value from 0
        // to 255 is forwarded as one byte.
        if (res >= 0)
            outputStream.WriteByte((byte)res);

        return res;
    }
}
