/*
 * Represents a DjVu text-layer record whose stream is a sub-reader over its own data, starting at
 * the offset passed in and spanning the length GetFlags returns.
 */
using SelneNo.FileFormats.Djvu;
using SelneNo.FileFormats.Djvu.DataChunks.Enums;

[Configuration(FormatKind.Binary)]
internal sealed class ChunkTextLayer : DjvuRecord
{
    [DefaultConstructor]
    private protected ChunkTextLayer()
    {
    }

    public ChunkTextLayer(ChunkReader reader, DjvuChunk parent, DjvuImage image)
        : base(reader, parent, image)
    {
    }

    public override ChunkTypes GetChunkType()
    {
        return ChunkTypes.Txta;
    }

    protected override ChunkReader OpenStream(long offset)
    {
        return GetReader().CreateSubReader(offset, GetFlags());
    }
}
