/// <summary>
/// Surrounds the base visit with group-start and group-end calls on the visitor.
/// </summary>
internal sealed class VisitableGroup : VisitableNode2
{
    public VisitableGroup()
    {
    }

    public override void Accept(ElementVisitor visitor)
    {
        visitor.VisitGroupStart(this);
        base.Accept(visitor);
        visitor.VisitGroupEnd(this);
    }
}
