/// <summary>
/// Writes a drawing entry, using the encoder from the export context as its options. WriteHead
/// writes a dictionary with the "wpc" and "mc" namespace entries, the namespace declarations, the
/// Ignorable entry and a "w" string. After that come an array holding the header block and a "wps"
/// entry for the binary block writer. WriteContent runs the base export first, then the header
/// renderer, then the blocks. The style tracker records the block writer's output under
/// "mc:AlternateContent" before that output is written. WriteOutput passes the options' id, the
/// format version and the index to a ShapeWriter2.
/// </summary>
internal sealed class ExportStreamWriter : DrawEntry
{
    public ExportStreamWriter(ElementContext document, bool createZip, bool enablePackaging, EncodedStreamWriter exportContext)
        : base(document, createZip, enablePackaging, new LayoutHolder(exportContext.GetEncoder()), exportContext)
    {
        options = exportContext.GetEncoder();
        styleTracker = new StyleTracker(options);
        headerRenderer = new HeaderRenderer(document, this);
        blockWriter = new BinaryBlockWriter(document);
    }

    internal void WriteOutput(ShapeWriter2 writer, int index)
    {
        writer.Write(options.GetId(), options.GetFormat().GetVersion(), index);
    }

    protected override void WriteHead(IBinaryWriter writer)
    {
        writer.BeginDictionary();
        writer.WriteStringEntry("wpc", "xmlns:wpc");
        writer.WriteStringEntry("mc", "xmlns:mc");
        GetNamespaces().WriteDeclarations(writer);
        writer.WriteEntry("Ignorable", GetIgnorable());
        writer.WriteString("w");
        writer.BeginArray();

        writer.WriteBlock(headerRenderer);
        writer.EndArray();
        writer.WriteBlockEntry("wps", blockWriter);
        writer.EndDictionary();
    }

    /// <summary>
    /// Exports document.
    /// </summary>
    protected override void WriteContent(IClipboardLoader loader)
    {
        base.WriteContent(loader);

        headerRenderer.WriteTo(loader);
        WriteBlocks(loader);
    }

    private void WriteBlocks(IClipboardLoader loader)
    {
        styleTracker.Track(blockWriter.Output(), "mc:AlternateContent");
        blockWriter.WriteTo(loader);
    }

    internal ElementOptions GetExportFrame()
    {
        return options;
    }

    private readonly ElementOptions options;
    private readonly StyleTracker styleTracker;
    private readonly HeaderRenderer headerRenderer;
    private readonly BinaryBlockWriter blockWriter;
}
