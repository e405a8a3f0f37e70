/// <summary>
/// A container node that holds a source element, a target page layout and a label, and wraps the
/// base class's visit between the visitor's enter and leave calls.
/// </summary>
internal sealed class VisitableNode4 : NodeContainer
{
    private readonly DocumentElement source;
    private readonly PageLayout3 target;
    private readonly string label;

    public VisitableNode4(DocumentElement source, PageLayout3 target, string label)
    {
        this.source = source;
        this.target = target;
        this.label = label;
    }

    public override void Accept(ElementVisitor2 visitor)
    {
        visitor.EnterNode(this);
        base.Accept(visitor);
        visitor.LeaveNode(this);
    }

    public DocumentElement GetSource()
    {
        return source;
    }

    public PageLayout3 GetTarget()
    {
        return target;
    }

    public string GetLabel()
    {
        return label;
    }
}
