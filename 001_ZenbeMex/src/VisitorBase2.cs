/// <summary>
/// Builds a chain of delegating visitors in front of this visitor, with each attached one placed
/// first and forwarding to the previous first, or to this visitor.
/// </summary>
internal abstract class VisitorBase2 : INodeVisitor2
{
    private INodeVisitor2 linkedVisitor;

    protected VisitorBase2()
    {
    }

    protected void Attach(DelegatingVisitor visitor)
    {
        // This must run before the field is reassigned, or the new visitor would be linked to
        // itself.
        visitor.SetNext(ResolveLink());
        linkedVisitor = visitor;
    }

    protected INodeVisitor2 ResolveLink()
    {
        if (linkedVisitor != null)
        {
            return linkedVisitor;
        }

        return this;
    }
}
