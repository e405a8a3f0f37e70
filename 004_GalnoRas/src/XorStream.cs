/// <summary>
/// Provides methods for encrypting and decrypting streams.
/// Encryption-decryption consists in simple XOR operation with bits of 8-bit unsigned integers.
/// </summary>
internal sealed class XorStream : global::System.IO.Stream
{
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly int key;

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private global::System.IO.Stream innerStream;

    /// <summary>
    /// Initializes a new instance of the <see cref="XorStream" /> class.
    /// </summary>
    /// <param name="stream">The stream.</param>
    /// <param name="key">The key.</param>
    public XorStream(global::System.IO.Stream stream, int key)
    {
        SetInnerStream(stream);
        this.key = key;
    }

    /// <summary>
    /// Gets the stream.
    /// </summary>
    /// <value>
    /// The stream.
    /// </value>
    public global::System.IO.Stream GetInnerStream()
    {
        return innerStream;
    }

    /// <summary>
    /// Sets the stream.
    /// </summary>
    /// <param name="value">The value.</param>
    private void SetInnerStream(global::System.IO.Stream value)
    {
        innerStream = value;
    }

    /// <summary>Gets a value that indicates whether the current stream supports reading.</summary>
    /// <returns>
    ///   <see langword="true" /> if the stream supports reading; otherwise, <see langword="false" />.</returns>
    public override bool CanRead => GetInnerStream().CanRead;

    /// <summary>Gets a value that indicates whether the current stream supports seeking.</summary>
    /// <returns>
    ///   <see langword="true" /> if the stream supports seeking; otherwise, <see langword="false" />.</returns>
    public override bool CanSeek => GetInnerStream().CanSeek;

    /// <summary>Gets a value that indicates whether the current stream supports writing.</summary>
    /// <returns>
    ///   <see langword="true" /> if the stream supports writing; otherwise, <see langword="false" />.</returns>
    public override bool CanWrite => GetInnerStream().CanWrite;

    /// <summary>
    /// When overridden in a derived class, clears all buffers for this stream and causes any buffered data to be written to the underlying device.
    /// </summary>
    public override void Flush()
    {
        GetInnerStream().Flush();
    }

    /// <summary>
    /// When overridden in a derived class, gets the length in bytes of the stream.
    /// </summary>
    public override long Length => GetInnerStream().Length;

    /// <summary>
    /// When overridden in a derived class, gets or sets the position within the current stream.
    /// </summary>
    public override long Position
    {
        get
        {
            return GetInnerStream().Position;
        }
        set
        {
            GetInnerStream().Position = value;
        }
    }

    /// <summary>
    /// The key byte depends on the absolute position in the inner stream. Data must be read back at
    /// the same offsets it was written at. The cast keeps only the low 8 bits. For example, key
    /// 0x10 at position 0x103 gives 0x113, which becomes 0x13.
    /// </summary>
    private byte Transform(byte value, long position)
    {
        var keyByte = (byte)(key | position);
        // XOR is its own inverse, so the same call both scrambles and restores a byte. For
        // example, 0x41 ^ 0x13 = 0x52, and 0x52 ^ 0x13 = 0x41.
        return (byte)(value ^ keyByte);
    }

    /// <summary>
    /// When overridden in a derived class, writes a sequence of bytes to the current stream and advances the current position within this stream by the number of bytes written.
    /// </summary>
    /// <param name="buffer">An array of bytes. This method copies <paramref name="count">count</paramref> bytes from <paramref name="buffer">buffer</paramref> to the current stream.</param>
    /// <param name="offset">The zero-based byte offset in <paramref name="buffer">buffer</paramref> at which to begin copying bytes to the current stream.</param>
    /// <param name="count">The number of bytes to be written to the current stream.</param>
    /// <exception cref="T:System.ArgumentException">The sum of <paramref name="offset">offset</paramref> and <paramref name="count">count</paramref> is greater than the buffer length.</exception>
    /// <exception cref="T:System.ArgumentNullException">
    /// <paramref name="buffer">buffer</paramref> is <see langword="null" />.</exception>
    /// <exception cref="T:System.ArgumentOutOfRangeException">
    /// <paramref name="offset">offset</paramref> or <paramref name="count">count</paramref> is negative.</exception>
    /// <exception cref="T:System.IO.IOException">An I/O error occurs.</exception>
    /// <exception cref="T:System.NotSupportedException">The stream does not support writing.</exception>
    /// <exception cref="T:System.ObjectDisposedException">
    /// <see cref="M:System.IO.Stream.Write(System.Byte[],System.Int32,System.Int32)">Write(System.Byte[],System.Int32,System.Int32)</see> was called after the stream was closed.</exception>
    public override void Write(byte[] buffer, int offset, int count)
    {
        // The bytes are transformed in a copy, so the caller's buffer is left unchanged.
        byte[] array = new byte[count];
        global::System.Buffer.BlockCopy(buffer, offset, array, 0, count);
        // The position is taken before the inner write advances it. Each byte i is keyed by
        // position + i. Reading Position requires an inner stream that supports it.
        var position = Position;
        for (var i = 0; i < count; i++)
        {
            array[i] = Transform(array[i], position + i);
        }

        // The inner stream receives only scrambled bytes and advances by count.
        GetInnerStream().Write(array, 0, count);
    }

    /// <summary>
    /// When overridden in a derived class, reads a sequence of bytes from the current stream and advances the position within the stream by the number of bytes read.
    /// </summary>
    /// <param name="buffer">An array of bytes. When this method returns, the buffer contains the specified byte array with the values between <paramref name="offset">offset</paramref> and (<paramref name="offset">offset</paramref> + <paramref name="count">count</paramref> - 1) replaced by the bytes read from the current source.</param>
    /// <param name="offset">The zero-based byte offset in <paramref name="buffer">buffer</paramref> at which to begin storing the data read from the current stream.</param>
    /// <param name="count">The maximum number of bytes to be read from the current stream.</param>
    /// <returns>The total number of bytes read into the buffer. This can be less than the number of bytes requested if that many bytes are not currently available, or zero (0) if the end of the stream has been reached.</returns>
    public override int Read(byte[] buffer, int offset, int count)
    {
        // The position must be captured before the inner read moves it, or every key byte would be
        // shifted.
        long position = Position;
        byte[] array = new byte[count];
        // A temporary array is used so the bytes are transformed as they are copied into the
        // caller's buffer at offset.
        int num = GetInnerStream().Read(array, 0, count);
        // Only the bytes actually read are transformed. The rest of the caller's buffer is
        // untouched, and a zero return leaves it unchanged.
        for (int i = 0; i < num; i++)
        {
            buffer[i + offset] = Transform(array[i], position + i);
        }

        return num;
    }

    public override long Seek(long offset, global::System.IO.SeekOrigin origin)
    {
        // Seeking passes straight through. Since key bytes are derived from the position, reads
        // after a seek still decode correctly.
        return GetInnerStream().Seek(offset, origin);
    }

    public override void SetLength(long value)
    {
        // The length is passed through unchanged. Bytes added by extension are not scrambled here.
        GetInnerStream().SetLength(value);
    }
}
