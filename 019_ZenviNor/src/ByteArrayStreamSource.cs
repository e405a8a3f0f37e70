using System.IO;

/// <summary>
/// Provides a stream source over a byte array.
/// </summary>
internal sealed class ByteArrayStreamSource : StreamSourceBase
{

    #region Fields

    private byte[]  m_dataBytes;

    #endregion


    #region Constructors

    /// <summary>
    /// Initializes a new instance of the ByteArrayStreamSource class.
    /// </summary>
    public ByteArrayStreamSource(byte[] bytes)
    {
        m_dataBytes = bytes;
    }
    #endregion
    
    #region Public Methods
    
    /// <inheritdoc />
    public override Stream OpenStream()
    {
        // Each call wraps the same array in a new MemoryStream. Writes through that stream change
        // the shared bytes, and the stream cannot grow. A null array makes the MemoryStream
        // constructor throw.
        return new MemoryStream(this.m_dataBytes);
    }

    /// <summary>
    /// Creates a new source over the same bytes.
    /// </summary>
    public override object ReadObject()
    {
        // The new source shares the same array reference. The bytes are not copied.
        var result = new ByteArrayStreamSource(this.m_dataBytes);

        return result;
    }
    #endregion

}
