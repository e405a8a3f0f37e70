using System.IO;

/// <summary>
/// The byte source implementation that uses an array that is stored in memory.
/// </summary>
internal sealed class ByteArrayStreamSource : StreamSource2
{
    /// <summary>
    /// This flag is only recorded. OpenStream and Data ignore it and always share the same array.
    /// </summary>
    private bool copyData;
    private readonly byte[] data;

    /// <summary>
    /// Initializes a new instance of the <see cref="ByteArrayStreamSource"/> class
    /// without copying the data.
    /// </summary>
    /// <param name="data">The data.</param>
    public ByteArrayStreamSource(byte[] data)
    {
        this.data = data;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ByteArrayStreamSource"/> class
    /// and records whether the data is to be copied before use.
    /// </summary>
    /// <param name="data">The data.</param>
    /// <param name="copy">Specifies whether the data is to be copied before use.</param>
    public ByteArrayStreamSource(byte[] data, bool copy)
    {
        this.data = data;
        SetFlagged(copy);
    }

    /// <summary>
    /// Gets the underlying byte array.
    /// </summary>
    public byte[] Data
    {
        get
        {
            return data;
        }
    }

    /// <summary>
    /// Returns a stream that is used to read data.
    /// The caller is responsible for calling the Dispose method of the stream.
    /// </summary>
    /// <returns>
    /// The stream that is used to read data.
    /// </returns>
    public override Stream OpenStream()
    {
        // The MemoryStream wraps Data without copying. Writes through the stream change the array,
        // and a null array makes the constructor throw ArgumentNullException.
        return new MemoryStream(Data);
    }

    /// <summary>
    /// Gets the length of the underlying byte sequence in bytes.
    /// </summary>
    public override int GetSize()
    {
        if (!IsAvailable())
        {
            // A missing array reports size 0, the same as an empty one. Use IsAvailable to tell
            // the two apart.
            return 0;
        }

        return Data.Length;
    }

    /// <summary>
    /// Determines whether the datasource is properly initialized.
    /// </summary>
    /// <returns>
    /// True, if the datasource is valid and could be used
    /// </returns>
    public override bool IsAvailable()
    {
        return Data != null;
    }

    /// <summary>
    /// Gets a value indicating whether the data is to be copied before use.
    /// </summary>
    internal bool IsFlagged()
    {
        return copyData;
    }

    /// <summary>
    /// Sets a value indicating whether the data is to be copied before use.
    /// </summary>
    private void SetFlagged(bool value)
    {
        copyData = value;
    }
}
