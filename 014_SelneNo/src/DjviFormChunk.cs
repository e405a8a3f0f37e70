/*
 * Reports the Form_Djvi chunk type and parses no content of its own; both constructors defer to
 * the base DjvuFormChunk, which receives the reader, parent and image.
 */
using SelneNo.FileFormats.Djvu;
using SelneNo.FileFormats.Djvu.DataChunks.Enums;

[Configuration(FormatKind.Djvu)]
internal sealed class DjviFormChunk : DjvuFormChunk
{
    [DefaultConstructor]
    private protected DjviFormChunk()
    {
    }

    public DjviFormChunk(ChunkReader data, DjvuChunk parent, DjvuImage djvu) : base(data, parent, djvu)
    {
    }

    public override ChunkTypes GetChunkType()
    {
        return ChunkTypes.Form_Djvi;
    }

    protected override void ParseContent(ChunkReader data)
    {
    }
}
