/// <summary>
/// A layer-based tile built from a processing context or codestream source, registered by
/// ProcessingContext.SetPrimaryTile under the key GetRegistryKey returns.
/// </summary>
internal sealed class TileContext : LayerBase2
{
    private RecordList2<CodeBlockItem> codeBlocks;

    internal TileContext(ProcessingContext context, FontFile source)
        : base(context, source)
    {
    }

    internal TileContext(CodestreamSource source, uint first, uint second, uint third)
        : base(source, first, second, third)
    {
    }

    public static string GetRegistryKey() => StringTable.DecodeString(2109475189);

    public RecordList2<CodeBlockItem> GetCodeBlocks() => this.codeBlocks;
}
