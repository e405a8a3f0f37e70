/*
 * A DjVu chunk of type Navm whose page nodes are loaded lazily. Parsing only records where the
 * content starts and moves the reader ahead by the value from GetFlags. GetBlocks calls LoadBlocks
 * on first use and caches the array it returns.
 */
using SelneNo.FileFormats.Djvu;
using SelneNo.FileFormats.Djvu.DataChunks.Enums;

[Configuration(FormatKind.Explicit)]
internal sealed partial class NavigationChunk : DjvuChunk, IBlockProvider
{
    [Serialized]
    private long chunkOffset;

    [Serialized]
    private DjvuPageNode[] blocks;

    [DefaultConstructor]
    private protected NavigationChunk()
    {
    }

    public NavigationChunk(ChunkReader reader, DjvuChunk parent, DjvuImage image)
        : base(reader, parent, image)
    {
    }

    public override ChunkTypes GetChunkType()
    {
        return ChunkTypes.Navm;
    }

    public DjvuPageNode[] GetBlocks()
    {
        if (blocks == null)
        {
            blocks = LoadBlocks();
        }

        return blocks;
    }

    private void SetBlocks(DjvuPageNode[] value)
    {
        // GetBlocks runs first, so setting a value forces a load if nothing is cached yet.
        if (GetBlocks() != value)
        {
            blocks = value;
        }
    }

    protected override void ParseContent(ChunkReader reader)
    {
        chunkOffset = reader.GetPosition();
        reader.SetPosition(reader.GetPosition() + GetFlags());
    }
}
