/*
 * A mutable holder for a node, a range and an index, each read and written through a paired get
 * and set method with no checks; the index starts at -1 until it is set.
 */
using System;

internal sealed partial class NodeCursor : Cloneable
{
    protected Expression3 node;
    protected BatchResult range;
    protected int index = -1;
    public NodeCursor()
    {
    }
    public BatchResult Range()
    {
        return this.range;
    }
    public void Range(BatchResult value)
    {
        this.range = value;
    }
    public Expression3 Node()
    {
        return this.node;
    }
    public void Node(Expression3 value)
    {
        this.node = value;
    }
    public int Index()
    {
        return this.index;
    }
    public void Index(int value)
    {
        this.index = value;
    }
}
