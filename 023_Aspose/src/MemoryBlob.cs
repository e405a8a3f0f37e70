using System.IO;

/// <summary>
///     Represents memory data.
/// </summary>
internal sealed class MemoryBlob : BlobSourceBase
{
    private byte[] data;

    /// <summary>
    ///     Initializes a new instance of the <see cref="MemoryBlob" /> class.
    /// </summary>
    private MemoryBlob()
    {
    }

    /// <summary>
    ///     Initializes a new instance of the <see cref="MemoryBlob" /> class with the specified array.
    /// </summary>
    /// <param name="data">Byte array representing the data.</param>
    public MemoryBlob(byte[] data)
    {
        this.data = data;
    }

    public override Stream OpenStream()
    {
        // Each call returns a new stream over the same array. The stream is fixed-size, and
        // writing to it changes the shared bytes.
        return new MemoryStream(data);
    }

    public override object CloneBlob()
    {
        // The clone shares the array with this instance.
        return new MemoryBlob(data);
    }
}
