/*
 * Node collection of a parent restricted to shape nodes, with an indexer that casts each entry to
 * Shape.
 */
using ZenbeMex;

internal sealed class ShapeCollection : NodeCollection
{
    internal ShapeCollection(CompositeNode parent) : base(parent, NodeType.Shape, true) { }
    public ZenbeMex.Drawing.Shape this[int index]
    {
        get { return (ZenbeMex.Drawing.Shape)(base[index]); }
    }
}
