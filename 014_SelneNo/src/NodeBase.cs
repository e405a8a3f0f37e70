/// <summary>
/// Abstract tree node keeping a parent link and a depth. Both are set from outside with no check
/// against each other. Subclasses implement Evaluate, which yields a BsonType.
/// </summary>
internal abstract class NodeBase
{
    private NodeBase parent;

    private int depth;

    public NodeBase GetParent()
    {
        return this.parent;
    }

    public void SetParent(NodeBase value)
    {
        this.parent = value;
    }

    public int GetDepth()
    {
        return this.depth;
    }

    public void SetDepth(int value)
    {
        this.depth = value;
    }

    public abstract BsonType Evaluate();

    protected NodeBase()
    {
    }
}
