using System.IO;

internal sealed class PooledStreamReader : ChunkedStreamWriter
{
    /// <summary>
    /// Creates a new instance of the <see cref="PooledStreamReader"/> class.
    /// </summary>
    /// <param name="stream">Stream object to write to.</param>
    public PooledStreamReader(Stream stream) : base(stream)
    {
        // Both constructors write the header before returning, so it precedes anything a caller
        // writes.
        WriteHeader(48);
    }

    /// <summary>
    /// Creates a new instance of the <see cref="PooledStreamReader"/> class.
    /// </summary>
    /// <param name="stream">An instance of the <see cref="T:System.IO.Stream"/> class.</param>
    public PooledStreamReader(Stream stream, int bufferSize, bool leaveOpen) : base(stream, bufferSize, leaveOpen)
    {
        WriteHeader(48);
    }
}
