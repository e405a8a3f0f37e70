/// <summary>
/// Forwards visitor callbacks to a wrapped NodeVisitor held in the inner field, so subclasses can
/// override only the callbacks they need and let the rest pass through. Each override shown hands
/// the same node to inner and, for Continue, returns inner's answer unchanged. Leave forwarding
/// exists only for SizeDescriptor, CloneableNode, NamedIndexNode and Footer2; the other node types
/// forward Visit alone. Inner(value) must be called before any callback, because an unset inner
/// makes every forwarded call throw NullReferenceException. The wrapped visitor can be read back or
/// swapped through the Inner overloads at any time.
/// </summary>
internal abstract class DelegatingVisitor : NodeVisitor
{
    [Index]
    NodeVisitor inner;
    
    public NodeVisitor Inner()
    {
        return inner;
    }
    
    public void Inner(NodeVisitor value)
    {
        inner = value;
    }
    
    public override void Visit(SizeDescriptor visitor)
    {
        inner.Visit(visitor);
    }
    
    public override void Leave(SizeDescriptor visitor)
    {
        inner.Leave(visitor);
    }
    
    public override void Visit(CloneableNode visitor)
    {
        inner.Visit(visitor);
    }
    
    public override void Leave(CloneableNode visitor)
    {
        inner.Leave(visitor);
    }
    
    public override void Visit(StyledText visitor)
    {
        inner.Visit(visitor);
    }
    
    public override void Visit(AnnotationShape visitor)
    {
        inner.Visit(visitor);
    }
    
    public override void Visit(DrawingShape visitor)
    {
        inner.Visit(visitor);
    }
    
    public override void Visit(BookmarkAnchor visitor)
    {
        inner.Visit(visitor);
    }
    
    public override void Visit(FieldNode visitor)
    {
        inner.Visit(visitor);
    }
    
    public override void Visit(TextElement2 visitor)
    {
        inner.Visit(visitor);
    }
    
    public override void Visit(TextLayoutItem visitor)
    {
        inner.Visit(visitor);
    }
    
    public override void Visit(PositionedItem visitor)
    {
        inner.Visit(visitor);
    }
    
    public override void Visit(PositionedLayoutElement visitor)
    {
        inner.Visit(visitor);
    }
    
    public override bool Continue(TaggedNode visitor)
    {
        return inner.Continue(visitor);
    }
    
    public override void Visit(NamedIndexNode visitor)
    {
        inner.Visit(visitor);
    }
    
    public override void Leave(NamedIndexNode visitor)
    {
        inner.Leave(visitor);
    }
    
    public override void Visit(Footer2 visitor)
    {
        inner.Visit(visitor);
    }
    
    public override void Leave(Footer2 visitor)
    {
        inner.Leave(visitor);
    }
}
