/// <summary>
/// Node holding two PointSequence3 references, an offset and a count, which passes itself to the
/// given visitor's Visit.
/// </summary>
internal sealed class VisitableNode : ObjectNodeBase
{
    internal PointSequence3 PrimaryRef;
    internal PointSequence3 SecondaryRef;
    internal long Offset;
    internal int Count;

    public void AcceptVisitor(IVisitor4 traverser)
    {
        traverser.Visit(this);
    }
}
