/// <summary>
/// Writes the index of a node followed by the value of its content handler.
/// </summary>
internal sealed class StyleValueWriter : IndexedNode
{
    private readonly ContentHandler contentHandler;

    public StyleValueWriter(ContentHandler contentHandler, int index) : base(index)
    {
        this.contentHandler = contentHandler;
    }

    public override void Visit(PdfWriter writer)
    {
        // Invariant formatting keeps the index digits the same under any culture. The index is
        // written before the value.
        writer.WriteText(NumberFormatter.ToInvariantString(GetIndex()));
        writer.WriteValue(contentHandler.GetValue());
    }
}
