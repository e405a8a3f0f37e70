/// <summary>
/// Exception type that carries a BrushBase node, set at construction and read back through
/// GetWrappedNode.
/// </summary>
internal sealed class TreeNodeWrapper : ProcessingException
{
    private BrushBase wrappedNode;

    public TreeNodeWrapper(BrushBase node)
    {
        this.wrappedNode = node;
    }

    public BrushBase GetWrappedNode()
    {
        return wrappedNode;
    }
}
