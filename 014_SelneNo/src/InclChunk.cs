/// <summary>
/// Represents a DjVu chunk of type Incl whose content is a single string, returned by GetText.
/// </summary>
[Configuration(FormatKind.Explicit)]
internal sealed class InclChunk : DjvuChunk
{
    [Serialized]
    private string text;

    [DefaultConstructor]
    private protected InclChunk()
    {
    }

    public InclChunk(ChunkReader reader, DjvuChunk parent, SelneNo.FileFormats.Djvu.DjvuImage image) : base(reader, parent, image)
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override SelneNo.FileFormats.Djvu.DataChunks.Enums.ChunkTypes GetChunkType()
    {
        return SelneNo.FileFormats.Djvu.DataChunks.Enums.ChunkTypes.Incl;
    }

    public string GetText()
    {
        return text;
    }

    protected override void ParseContent(ChunkReader reader)
    {
        // The string is read with the chunk's flags passed to the reader. The text stays null
        // until ParseContent runs.
        text = reader.ReadString(GetFlags());
    }
}
