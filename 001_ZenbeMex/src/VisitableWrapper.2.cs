/// <summary>
/// Accept brackets the base class's traversal between the visitor's ahpv and ahpw calls.
/// </summary>
internal sealed class VisitableWrapper : CompositeNode5
{
    public VisitableWrapper() : base()
    {
    }

    public override void Accept(NodeVisitor2 writer)
    {
        writer.ahpv(this);
        base.Accept(writer);
        writer.ahpw(this);
    }
}
