/*
 * A DjVu FORM chunk whose type is Form_Djvu. The base constructor does all the reading, and the
 * parameterless constructor exists for the serializer.
 */
using SelneNo.FileFormats.Djvu;
using SelneNo.FileFormats.Djvu.DataChunks.Enums;

[Configuration(FormatKind.Serializable)]
internal sealed class DjvuFormChunk2 : DjvuFormChunk
{
    [DefaultConstructor]
    private protected DjvuFormChunk2()
    {
    }

    public DjvuFormChunk2(ChunkReader reader, DjvuChunk parent, DjvuImage image)
        : base(reader, parent, image)
    {
    }

    public override ChunkTypes GetChunkType()
    {
        return ChunkTypes.Form_Djvu;
    }
}
