/// <summary>
/// Holds a single ValueNode reference with remedy type 2. CopyFrom accepts only another node of
/// remedy type 2 and throws ArgumentOutOfRangeException for any other type, and it copies the
/// severity before that check. Clone copies the reference and the severity, so both nodes share one
/// ValueNode.
/// </summary>
internal sealed class NodeCell : UnsupportedValueNode
{
    private ValueNode node;

    public NodeCell() : base(2)
    {
    }
    public ValueNode Node()
    {
        return node;
    }
    public void Node(ValueNode value)
    {
        node = value;
    }
    public override ValueNode CopyFrom(ValueNode other)
    {
        this.SetSeverity(other.GetSeverity());
        if (other.GetRemedyType() == 2)
        {
            Node(((NodeCell)other).Node());
        }
        else
            throw new System.ArgumentOutOfRangeException();
        return this;
    }
    public override ValueNode Clone()
    {
        NodeCell clone = new NodeCell();
        clone.Node(Node());
        clone.SetSeverity(GetSeverity());
        return clone;
    }
}
