/*
 * A node holding one read-only string; Accept wraps the base class's visit in start and end
 * callbacks for this node.
 */
#pragma warning disable 1591
internal sealed class NamedTextNode : VisitableNode2
{
    private readonly string text;

    public NamedTextNode(string text)
    {
        this.text = text;
    }

    public override void Accept(ElementVisitor data)
    {
        data.VisitNamedTextStart(this);
        base.Accept(data);
        data.VisitNamedTextEnd(this);
    }

    public string GetText()
    {
        return text;
    }
}
#pragma warning restore 1591
