/// <summary>
/// Holds a text string and writes it to an index table as an entry, then the text, then a footer.
/// </summary>
internal sealed class NamedNode : ContentBlock
{

    private string text;

    internal NamedNode(RenderContext3 context, string content) : base(context)
    {
        text = content;
    }

    public override void Accept(IndexTableWriter writer)
    {
        writer.WriteEntry(this);
        writer.Write(text);
        writer.WriteFooter();
    }
}
