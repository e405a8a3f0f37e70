/// <summary>
/// Placeholder entity whose Accept dispatches to VisitRecord109.
/// </summary>
[TagAttribute]
internal sealed class PlaceholderObject : EntityWithChildren
{
    public PlaceholderObject()
    {
        SetStyleRef(ObjectType.ACDBPLACEHOLDER);
    }

    internal override void Accept(RecordVisitor visitor)
    {
        // Visitor accept method calls appropriate method depending on object type
        visitor.VisitRecord109(this);
    }
}
