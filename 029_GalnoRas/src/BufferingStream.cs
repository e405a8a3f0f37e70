/// <summary>
/// Represents <see cref="T:System.IO.Stream"/> that defers a write into <see cref="T:System.IO.MemoryStream"/>, and writes to underlying stream only on close.
/// </summary>
internal sealed class BufferingStream : StreamWrapper {
    /// <summary>
    /// Stream to write.
    /// </summary>
    private readonly System.IO.Stream target;
    /// <summary>
    /// Initializes a new instance of the <see cref="BufferingStream"/> class.
    /// </summary>
    public BufferingStream() : base(new System.IO.MemoryStream()) {
    }
    /// <summary>
    /// Initializes a new instance of the <see cref="BufferingStream"/> class.
    /// </summary>
    /// <param name="stream">Stream to write.</param>
    public BufferingStream(System.IO.Stream stream) : this() {
        // Nothing reaches the target until Close. With the parameterless constructor there is no
        // target, and the buffered bytes are dropped on close.
        target = stream;
    }
    /// <summary>
    /// Writes a sequence of bytes to the current stream 
    /// and advances the current position within this stream 
    /// by the number of bytes written.
    /// </summary>
    /// <param name="buffer">An array of bytes. This method copies count bytes from buffer to the current stream.</param>
    /// <param name="offset">The zero-based byte offset in buffer at which to begin copying bytes to the current stream.</param>
    /// <param name="count">The number of bytes to be written to the current stream.</param>
    public override void Write(byte[] buffer, int offset, int count) {
        innerStream.Write(buffer, offset, count);
    }
    /// <summary>
    /// Gets a value indicating whether the current stream supports reading.
    /// </summary>
    public override bool CanRead {
        get {
            return false;
        }
    }
    /// <summary>
    /// Gets a value indicating whether the current stream supports writing.
    /// </summary>
    public override bool CanWrite {
        get {
            return true;
        }
    }
    /// <summary>
    /// Closes the current stream.
    /// </summary>
    public override void Close() {
        // Rewind first, because after writing the memory stream is positioned at its end and
        // reading would return nothing. A second Close skips the copy, because a closed memory
        // stream reports CanSeek as false.
        if (target != null && innerStream.CanSeek && innerStream.CanRead) {
            innerStream.Seek(0L, System.IO.SeekOrigin.Begin);
            byte[] buffer = new byte[16384];
            int read;
            while ((read = innerStream.Read(buffer, 0, buffer.Length)) > 0) {
                target.Write(buffer, 0, read);
            }
            target.Flush();
            // The target is closed as well, so the caller must not keep using it after closing
            // this stream.
            target.Close();
        }
        innerStream.Close();
        base.Close();
    }
}
