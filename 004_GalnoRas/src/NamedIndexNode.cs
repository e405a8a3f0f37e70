/// <summary>
/// Node holding a name and an index that are set once in the constructor. Accept runs the base
/// class Accept between the visitor's Visit and Leave calls for this node.
/// </summary>
internal sealed class NamedIndexNode : ElementBase
{
    private readonly string name;
    private readonly int index;

    public NamedIndexNode(string name, int index)
    {
        this.name = name;
        this.index = index;
    }

    public override void Accept(NodeVisitor visitor)
    {
        visitor.Visit(this);
        base.Accept(visitor);
        visitor.Leave(this);
    }

    public string GetName()
    {
        return this.name;
    }

    public int GetIndex()
    {
        return this.index;
    }
}
