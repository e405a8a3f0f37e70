/// <summary>
/// Tree node that keeps a fixed integer index and a settable parent link. Accept passes the node
/// itself to the visitor's EnterNode.
/// </summary>
internal sealed class ArchiveEntryNode : IStateHolder
{
    [Index]
    private IStateHolder parent;
    private readonly int index;

    public ArchiveEntryNode(int index)
    {
        this.index = index;
    }

    public void Accept(ElementVisitor2 visitor)
    {
        visitor.EnterNode(this);
    }

    public int GetIndex()
    {
        return index;
    }

    public IStateHolder Parent
    {
        get { return parent; }
        set { parent = value; }
    }
}
