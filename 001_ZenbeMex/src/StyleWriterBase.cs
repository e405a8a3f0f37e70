/// <summary>
/// Writes a style entry whose nested block holds an encoded block built from the same context and
/// block info, and repeats the block name in three values. All command output is handed to that
/// encoded block.
/// </summary>
internal sealed class StyleWriterBase : ElementBase3
{
    private readonly string name;

    private readonly EncodedBlock block;

    public StyleWriterBase(ExportContext6 context, BlockInfo info)
        : base(context)
    {
        name = info.GetName();
        block = new EncodedBlock(context, info);
    }

    protected override void WriteStyleRules(ElementWriter2 writer)
    {
        writer.BeginBlock();
        writer.WriteEntry(StringTable.GetString(1247094334), StringTable.GetString(1247085307));
        writer.WriteEntry(StringTable.GetString(1247085291));
        writer.BeginBlock();
        // This is the same EncodedBlock instance that WriteStyleCommands later writes.
        writer.WriteEntry(StringTable.GetString(1247091260), block);
        writer.EndBlock();
        writer.WriteValue(StringTable.GetString(1247091260), name);
        writer.WriteValue(StringTable.GetString(1247085281), name);
        writer.WriteValue(StringTable.GetString(1247085279), name);
        writer.WriteEntry(StringTable.GetString(1247085259), StringTable.GetString(1247085245));
        writer.EndBlock();
    }

    protected override void WriteStyleCommands(RenderContext3 context)
    {
        block.Write(context);
    }
}
