/// <summary>
/// An element node that keeps the owner given at construction and carries one replaceable tag
/// object. Visiting it descends into the base traversal only when the visitor's Continue returns
/// true for this node.
/// </summary>
internal sealed class TaggedNode : ElementBase
{
    private object tag;
    private readonly ParentNode owner;
    public TaggedNode(ParentNode xmlParserCallback)
    {
        owner = xmlParserCallback;
    }
    public override void Accept(NodeVisitor visitor)
    {
        if (visitor.Continue(this))
        {
            base.Accept(visitor);
        }
    }
    public ParentNode GetOwner()
    {
        return owner;
    }
    public object GetTag()
    {
        return tag;
    }
    public void SetTag(object reader)
    {
        tag = reader;
    }
}
