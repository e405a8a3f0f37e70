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
        // A single Read may return fewer bytes than requested, so reading continues until the
        // buffer is full or the stream ends.
        int offset = 0;
        int read;
        while (offset < data.Length && (read = stream.Read(data, offset, data.Length - offset)) > 0)
            offset += read;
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
