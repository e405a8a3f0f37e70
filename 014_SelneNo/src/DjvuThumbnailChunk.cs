using SelneNo.FileFormats.Djvu;
using SelneNo.FileFormats.Djvu.DataChunks.Enums;

/// <summary>
/// Represents the thumbnail form chunk.
/// </summary>
[Configuration(FormatKind.Serializable)]
internal sealed class DjvuThumbnailChunk : DjvuFormChunk
{
    [DefaultConstructor]
    private protected DjvuThumbnailChunk()
    {
    }

    public DjvuThumbnailChunk(ChunkReader reader, DjvuChunk parent, DjvuImage image)
        : base(reader, parent, image)
    {
    }

    public override ChunkTypes GetChunkType()
    {
        return ChunkTypes.Form_Thum;
    }

    protected override void ParseContent(ChunkReader reader)
    {
    }
}
