/*
 * Array node that keeps its children in insertion order, makes itself the parent of each node
 * added, and reports BsonType.Array when evaluated.
 */
using System.Collections;
using System.Collections.Generic;

internal sealed class NodeCollection : NodeBase, IEnumerable<NodeBase>
{
    private readonly List<NodeBase> nodes = new List<NodeBase>();

    public void Add(NodeBase node)
    {
        this.nodes.Add(node);
        node.SetParent(this);
    }

    public override BsonType Evaluate()
    {
        return BsonType.Array;
    }

    public IEnumerator<NodeBase> GetEnumerator()
    {
        return this.nodes.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return this.GetEnumerator();
    }
}
