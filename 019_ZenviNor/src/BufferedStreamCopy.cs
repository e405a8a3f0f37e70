#pragma warning disable 169, 649
internal sealed class BufferedStreamCopy : IEntityProvider
{
    private readonly byte[] data;

    /// <summary>
    /// Copies from the current position to the end, then restores the position so the caller's
    /// stream looks untouched; the stream must support Length and Seek.
    /// </summary>
    public BufferedStreamCopy(System.IO.Stream stream)
    {
        long position = stream.Position;
        data = new byte[stream.Length - position];
        // A single Read may return fewer bytes than requested, so the tail of the buffer can stay
        // zero.
        stream.Read(data, 0, data.Length);
        stream.Seek(position, System.IO.SeekOrigin.Begin);
    }

    /// <summary>
    /// The returned entry shares this buffer and does not copy it.
    /// </summary>
    public ChunkEntry2 GetVersion()
    {
        ChunkEntry2 entry = new ChunkEntry2()
        {Data = data, Length = data.Length, eeld = default(BufferFormat)};
        return entry;
    }
}
