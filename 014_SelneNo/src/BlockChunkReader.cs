/*
 * Handles a DjVu chunk whose payload is skipped during parsing rather than read. Parsing only
 * records where the payload starts. The palette is built from a sub-reader over that range on
 * first request and then cached. Setting a value first forces that load.
 */
using SelneNo.FileFormats.Djvu;
using SelneNo.FileFormats.Djvu.DataChunks.Enums;

[Configuration(FormatKind.Binary)]
internal sealed class BlockChunkReader : DjvuChunk
{
    [Serialized]
    private long dataOffset;

    [Serialized]
    private DjvuPalette block;

    [DefaultConstructor]
    private protected BlockChunkReader()
    {
    }

    public BlockChunkReader(ChunkReader reader, DjvuChunk parent, DjvuImage image)
        : base(reader, parent, image)
    {
    }

    public override ChunkTypes GetChunkType()
    {
        return ChunkTypes.FGbz;
    }

    public DjvuPalette GetBlock()
    {
        if (block == null)
        {
            block = LoadBlock();
        }

        return block;
    }

    public void SetBlock(DjvuPalette value)
    {
        // GetBlock runs first, so the stored palette is loaded from the chunk data even when it is
        // about to be replaced.
        if (!ReferenceEquals(GetBlock(), value))
        {
            block = value;
        }
    }

    protected override void ParseContent(ChunkReader reader)
    {
        dataOffset = reader.GetPosition();
        // Moves past the payload by the count GetFlags returns, so the shared reader ends up at
        // the following chunk; dataOffset keeps the start for LoadBlock.
        reader.SetPosition(reader.GetPosition() + GetFlags());
    }

    private DjvuPalette LoadBlock()
    {
        using (ChunkReader reader = GetReader().CreateSubReader(dataOffset, GetFlags()))
        {
            return new DjvuPalette(reader);
        }
    }
}
