/// <summary>
/// Stream wrapper which uses a cipher to decrypt/encrypt data when Read/Write operation is performed
/// </summary>
internal sealed class TransformStream : System.IO.Stream
{
    #region Fields


    /// <summary>
    /// Wrapped stream instance
    /// </summary>
    readonly System.IO.Stream wrappedstream;

    /// <summary>
    /// Security algorightm which used to encrypt/decrypt data
    /// </summary>
    private readonly StreamCipher securityAlgorithm;

    /// <summary>
    /// The access type.
    /// </summary>
    private readonly StreamSecurityDataAccessType accessType;

    #endregion

    #region Constructors and Destructors

    /// <summary>
    /// Initializes a new instance of the <see cref="TransformStream"/> class.
    /// </summary>
    /// <param name="wrappedstream">The wrapped stream.</param>
    /// <param name="securityAlgorithm">Security algorithm instance that performing deccryption/encryption</param>
    /// <param name="accessType">The access type.</param>
    public TransformStream(System.IO.Stream wrappedstream, StreamCipher securityAlgorithm, StreamSecurityDataAccessType accessType)
    {
        this.securityAlgorithm = securityAlgorithm;
        this.wrappedstream = wrappedstream;
        this.accessType = accessType;
    }

    #endregion

    #region Public Methods and Operators

    /// <summary>
    /// Reads a sequence of bytes from the current stream and advances the position within the stream by the number of bytes read.
    /// </summary>
    /// <param name="buffer">An array of bytes. When this method returns, the buffer contains the specified byte array with the values between offset and (offset + count - 1) replaced by the bytes read from the current source. </param>
    /// <param name="offset">The zero-based byte offset in buffer at which to begin storing the data read from the current stream.</param>
    /// <param name="count">The maximum number of bytes to be read from the current stream.</param>
    /// <returns>The number of bytes read if not error happened</returns>
    public override int Read(byte[] buffer, int offset, int count)
    {
        if (this.accessType == StreamSecurityDataAccessType.Write)
        {
            throw new System.NotSupportedException();
        }

        // A fresh buffer of count bytes is allocated on every read. Only the bytes actually read
        // are decrypted and copied out.
        var internalBuffer = new byte[count];
        var bytesRead = this.wrappedstream.Read(internalBuffer, 0, count);
        // The cipher is given the real byte count, so a short final read is decrypted at its true
        // length.
        var decryptedValueInternalBuffer = this.securityAlgorithm.Decrypt(internalBuffer, bytesRead);

        for (var i = 0; i < bytesRead; i++)
        {
            buffer[offset + i] = decryptedValueInternalBuffer[i];
        }

        return bytesRead;
    }

    /// <summary>
    /// Writes data from buffer to wrappe stream
    /// </summary>
    public override void Write(byte[] buffer, int offset, int count)
    {
        if (this.accessType == StreamSecurityDataAccessType.Read)
        {
            throw new System.NotSupportedException();
        }

        // Zero-length writes return early so the cipher is never called with nothing.
        if (count == 0)
        {
            return;
        }

        byte[] internalBuffer;
        // A non-zero offset copies the slice first. At offset 0 the caller's buffer is passed
        // directly, together with the count.
        if (offset != 0)
        {
            internalBuffer = new byte[count];
            for (var i = 0; i < count; i++)
            {
                internalBuffer[i] = buffer[offset + i];
            }
        }
        else
        {
            internalBuffer = buffer;
        }

        var encryptedValueInternalBuffer = this.securityAlgorithm.Encrypt(internalBuffer, count);

        // The cipher output may differ in length from count, so its full length is written.
        wrappedstream.Write(encryptedValueInternalBuffer, 0, encryptedValueInternalBuffer.Length);
    }

    /// <summary>
    /// Gets a value indicating whether the current stream supports reading.
    /// </summary>
    /// <returns>true if the stream supports reading; otherwise, false.</returns>
    public override bool CanRead
    {
        get
        {
            // Each instance supports exactly one direction, and the opposite operation throws.
            return this.accessType == StreamSecurityDataAccessType.Read;
        }
    }

    /// <summary>
    /// Gets a value indicating whether the current stream supports seeking. Always return false.
    /// </summary>
    /// <returns>false</returns>
    public override bool CanSeek
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// Gets a value indicating whether the current stream supports writing.
    /// </summary>
    /// <returns>true if the stream supports writing; otherwise, false.</returns>
    public override bool CanWrite
    {
        get
        {
            return this.accessType == StreamSecurityDataAccessType.Write;
        }
    }

    /// <summary>
    /// Clears all buffers for this stream and causes any buffered data to be written to the underlying device.
    /// </summary>
    public override void Flush()
    {

    }

    /// <summary>
    /// Gets the length in bytes of the stream.
    /// </summary>
    /// <returns></returns>
    public override long Length
    {
        get
        {
            throw new System.NotSupportedException();
        }
    }

    /// <summary>
    /// Gets or sets the position within the current stream.
    /// </summary>
    /// <returns>The current position within the stream.</returns>
    public override long Position
    {
        get
        {
            throw new System.NotSupportedException();
        }

        set
        {
            throw new System.NotSupportedException();
        }
    }

    /// <summary>
    /// Sets the position within the current stream.
    /// </summary>
    /// <param name="offset">A byte offset relative to the origin parameter.</param>
    /// <param name="origin">A value of type SeekOrigin indicating the reference point used to obtain the new position.</param>
    /// <returns>The new position within the current stream.</returns>
    public override long Seek(long offset, System.IO.SeekOrigin origin)
    {
        throw new System.NotSupportedException();
    }

    /// <summary>
    /// Sets the length of the current stream.
    /// </summary>
    /// <param name="value">The desired length of the current stream in bytes.</param>
    public override void SetLength(long value)
    {
        throw new System.NotSupportedException();
    }

    #endregion
}
