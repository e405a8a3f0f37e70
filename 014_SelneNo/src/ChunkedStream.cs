using System;
using System.IO;
/// <summary>
/// Describes a window over a base stream: a start offset and a chunk size, with a default of 512
/// bytes.
/// </summary>
internal class ChunkedStream : SerializableBlock
{
    private int _bufferSize = 512;
    private long _count;
    private Stream _stream;

    /// <summary>
    /// Gets the length still available from the start offset, limited to the chunk size.
    /// </summary>
    /// <returns>The available length.</returns>
    public int GetAvailableLength()
    {
        // Remaining bytes past the start offset, capped at the chunk size. E.g. length 1200 gives
        // 200 at offset 1000 and 512 at offset 0. The base stream must support Length, and an
        // offset past the end gives a negative result.
        int count = (int)Math.Min(GetBaseStream().Length - GetStartOffset(), _bufferSize);
        return count;
    }

    /// <summary>
    /// Sets the size of the buffer.
    /// </summary>
    /// <param name="value">The size of the buffer.</param>
    public void SetChunkSize(int value)
    {
        _bufferSize = value;
    }

    /// <summary>
    /// Gets the start offset.
    /// </summary>
    /// <returns>The start offset.</returns>
    public long GetStartOffset()
    {
        return _count;
    }

    /// <summary>
    /// Sets the start offset.
    /// </summary>
    /// <param name="value">The start offset.</param>
    public void SetStartOffset(long value)
    {
        _count = value;
    }

    /// <summary>
    /// Gets the stream.
    /// </summary>
    /// <returns>The stream.</returns>
    public Stream GetBaseStream()
    {
        return _stream;
    }

    /// <summary>
    /// Sets the stream.
    /// </summary>
    /// <param name="value">The stream.</param>
    public void SetBaseStream(Stream value)
    {
        _stream = value;
    }

    protected override byte[] GetPayload()
    {
        throw new NotSupportedException();
    }
}
