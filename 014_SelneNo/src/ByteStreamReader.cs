using System;

/// <summary>
/// Reads forward through a byte array. Only ReadByte, ReadChar and ReadChars move the offset.
/// </summary>
[TagAttribute]
internal sealed class ByteStreamReader
{
    #region Fields

    private byte[] dataBuf;

    private long offset;

    #endregion

    #region Constructors and Destructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ByteStreamReader"/> class.
    /// </summary>
    /// <param name="buf">The buf.</param>
    public ByteStreamReader(byte[] buf)
    {
        this.dataBuf = buf;
        this.offset = 0;
    }

    #endregion

    /// <summary>
    /// Gets the available bytes count to read.
    /// </summary>
    /// <returns>
    /// The available bytes count.
    /// </returns>
    public long GetRemaining()
    {
        return this.dataBuf.Length - this.offset;
    }

    /// <summary>
    /// Gets a value indicating whether stream can be read.
    /// </summary>
    /// <returns>
    ///   <c>true</c> if stream can be read; otherwise, <c>false</c>.
    /// </returns>
    public bool HasMore()
    {
        return this.GetRemaining() > 0;
    }

    #region Public Methods

    /// <summary>
    /// Look first byte from the stream
    /// </summary>
    /// <returns>The byte at the current position.</returns>
    /// <exception cref="System.IndexOutOfRangeException">Index was outside the bounds of the array.</exception>
    public int PeekByte()
    {
        // Checks the bounds first, so reading past the end throws this class's
        // IndexOutOfRangeException before the array is indexed.
        this.validateBufSize();
        return this.dataBuf[this.offset];
    }

    /// <summary>
    /// Read first byte from the buffer
    /// </summary>
    /// <returns>The byte at the current position.</returns>
    /// <exception cref="System.IndexOutOfRangeException">Index was outside the bounds of the array.</exception>
    public byte ReadByte()
    {
        this.validateBufSize();
        return this.dataBuf[this.offset++];
    }

    /// <summary>
    /// Reads the char.
    /// </summary>
    /// <returns>System.Char.</returns>
    /// <exception cref="System.IndexOutOfRangeException">Index was outside the bounds of the array.</exception>
    public char ReadChar()
    {
        this.validateBufSize();
        // Convert.ToChar maps each byte straight to a char code from 0 to 255, with no text
        // encoding applied.
        return Convert.ToChar(this.dataBuf[this.offset++]);
    }

    /// <summary>
    /// Read char stream
    /// </summary>
    /// <param name="count">Number of chars to read</param>
    /// <returns>Return char array with number of chars readed</returns>
    /// <exception cref="System.IndexOutOfRangeException"></exception>
    public char[] ReadChars(int count)
    {
        // This bounds check runs before count is looked at, so even ReadChars(0) throws once the
        // buffer is used up.
        this.validateBufSize();

        if (count > this.GetRemaining())
        {
            throw new IndexOutOfRangeException(
               string.Format("Unable to read {0} bytes from EMF header.", count));
        }

        var list = new char[count];
        for (int i = 0; i < count; i++)
        {
            list[i] = Convert.ToChar(this.dataBuf[this.offset + i]);
        }
        this.offset += count;
        return list;
    }

    /// <summary>
    /// Validates the struct pointer.
    /// </summary>
    /// <exception cref="System.IndexOutOfRangeException"></exception>
    #endregion
    private void validateBufSize()
    {
        // Both bounds are checked, so any offset outside 0 to Length - 1 gives the same exception.
        if (this.offset < 0)
        {
            throw new IndexOutOfRangeException("Over the bounds of buffer.");
        }

        if (this.offset >= (long)this.dataBuf.Length)
        {
            throw new IndexOutOfRangeException("Over the bounds of buffer.");
        }
    }
}
