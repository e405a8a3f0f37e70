using SelneNo.FileFormats.Djvu.DataChunks.Enums;

/// <summary>
/// Background JPEG chunk.
/// </summary>
[Configuration(FormatKind.Explicit)]
internal sealed class BackgroundJpegChunk : DjvuChunk
{
    [Serialized]
    private long _positionOfDataSize;

    [DefaultConstructor]
    private protected BackgroundJpegChunk()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="BackgroundJpegChunk"/> class.
    /// </summary>
    /// <param name="reader">Chunk reader.</param>
    /// <param name="parentChunk">Parent chunk.</param>
    /// <param name="image">Djvu image.</param>
    public BackgroundJpegChunk(ChunkReader reader, DjvuChunk parentChunk, SelneNo.FileFormats.Djvu.DjvuImage image)
        : base(reader, parentChunk, image)
    {
    }

    /// <summary>
    /// Gets a chunk type.
    /// </summary>
    public override ChunkTypes GetChunkType()
    {
        return ChunkTypes.BGjp;
    }

    protected override void ParseContent(ChunkReader stream)
    {
        // The offset of the data is recorded so it can be read later. The content itself is
        // skipped by GetFlags() bytes and is not parsed here.
        _positionOfDataSize = stream.GetPosition();
        stream.Seek(stream.GetPosition() + GetFlags());
    }
}
