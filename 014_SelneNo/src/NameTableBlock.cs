/// <summary>
/// Collects strings in order and writes them out as an indexed block, together with a page frame
/// built from the same render context. Callers add strings first and call Write afterwards.
/// </summary>
internal sealed class NameTableBlock : ContentBlock
{
    private readonly PageFrame frame;
    private readonly StringList names;

    internal NameTableBlock(RenderContext3 context)
        : base(context)
    {
        names = new StringList();
        frame = new PageFrame(context);
    }

    internal void AddString(string vector)
    {
        names.Add(vector);
    }

    /// <summary>
    /// Write emits a header, the vector count, and the strings between Vectors markers. It then
    /// writes the frame's content in a nested block and closes both blocks. The footer is written
    /// before the frame's trailer.
    /// </summary>
    public override void Write(IndexTableWriter writer)
    {
        writer.WriteEntry(this);
        writer.WriteBeginBlock();
        writer.WriteEntry("vectorFormat", "vectoron");
        writer.WriteEntry("CountOfVectors", names.Count);
        writer.Write("Vectors");
        names.WriteTo(writer);
        writer.Write("/Vectors");
        writer.WriteBeginBlock();
        frame.WriteContent(writer);
        writer.WriteEndBlock();
        writer.WriteEndBlock();
        writer.WriteFooter();
        frame.WriteTrailer(writer);
    }

    internal int GetStringCount()
    {
        return names.Count;
    }

    public PageFrame GetTableWriter()
    {
        return frame;
    }
}
