/// <summary>
/// A content node that writes its text as one token between its own entry header and a footer.
/// </summary>
internal sealed class LabelNode : ContentNodeBase
{
    private string text;

    internal LabelNode(RenderContext2 context, string text) : base(context)
    {
        this.text = text;
    }

    public override void Write(IndexWriter writer)
    {
        writer.WriteEntry(this);
        writer.WriteToken(text);
        writer.WriteFooter();
    }
}
