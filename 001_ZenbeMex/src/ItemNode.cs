/// <summary>
/// Node that reports the kind TableGrid, passes itself to a visitor's Visit, and owns one
/// TableGridData created along with the node.
/// </summary>
internal sealed class ItemNode : BaseNode
{
    internal override void Accept(IElementVisitor d)
    {
        d.Visit(this);
    }

    internal override ItemKind2 Kind()
    {
        return ItemKind2.TableGrid;
    }

    internal TableGridData GetStore()
    {
        return store;
    }
    private readonly TableGridData store = new TableGridData();
}
