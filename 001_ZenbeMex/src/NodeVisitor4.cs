/// <summary>
/// Visitor with one Visit overload for each of fifteen node types. Every body is empty, so a call
/// picks an overload by the node's static type and has no effect.
/// </summary>
internal sealed class NodeVisitor4
{
    public NodeVisitor4()
    {
    }

    public void Visit(ContainerNode node)
    {
    }
    public void Visit(HeaderFooterItem node)
    {
    }
    public void Visit(RunNode3 node)
    {
    }
    public void Visit(ScaledNode node)
    {
    }
    public void Visit(AcceptingNode node)
    {
    }
    public void Visit(ShapeNode node)
    {
    }
    public void Visit(IndexedCollectionNode node)
    {
    }
    public void Visit(ListNode2 node)
    {
    }
    public void Visit(TextRun node)
    {
    }
    public void Visit(DrawingShapeNode node)
    {
    }
    public void Visit(NamedBlockNode node)
    {
    }
    public void Visit(HeaderFooterNode node)
    {
    }
    public void Visit(ContentSwitchNode node)
    {
    }
    public void Visit(SymbolNode node)
    {
    }
    public void Visit(ControlNode node)
    {
    }
}
