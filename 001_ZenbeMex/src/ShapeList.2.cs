/// <summary>
/// A ValueWrapper3 that holds shape nodes. Its collection factories return one shared Empty
/// instance for empty input, and its GetSegment overrides encode Value itself for every kind except
/// 3.
/// </summary>
internal class ShapeList : ValueWrapper3
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly ShapeList Empty = new ShapeList();

    public ShapeList()
    {
    }

    public ShapeList(NodeBase2 node)
        : base(node)
    {
    }

    public ShapeList(params NodeBase2[] nodes)
        : base(nodes, false)
    {
    }

    public ShapeList(ItemList5 items)
        : base(items, false)
    {
    }

    public ShapeList(System.Collections.Generic.IReadOnlyCollection<NodeBase2> nodes)
        : base(nodes, false)
    {
    }

    internal ShapeList(bool flag, NodeBase2[] nodes)
        : base(flag, nodes)
    {
    }

    public static ShapeList Of(System.Collections.Generic.IReadOnlyCollection<NodeBase2> nodes)
    {
        if (nodes.Count >= 1)
        {
            return new ShapeList(nodes);
        }
        return Empty;
    }

    public static ShapeList Of(NodeBase2 node)
    {
        // Always builds a new instance, even for a single node.
        return new ShapeList(node);
    }

    public static ShapeList Of(ItemList5 items)
    {
        if (items.Count >= 1)
        {
            return new ShapeList(items);
        }
        return Empty;
    }

    internal override IFrameSink GetSegment(int kind)
    {
        // Kind 3 keeps the base segment; any other kind wraps the output of
        // BinaryWriter2.WriteInt(2, Value) in an EncodedBlock with start 0 and length 17.
        if (3 == kind)
        {
            return base.GetSegment(kind);
        }
        return new EncodedBlock(0, 17, BinaryWriter2.WriteInt(2, Value));
    }

    internal override IFrameSink GetSegment(int kind, int start, int length)
    {
        if (3 == kind)
        {
            // Makes the same choice as the overload above, except that the caller's start and
            // length replace the fixed 0 and 17.
            return base.GetSegment(kind, start, length);
        }
        return new EncodedBlock(start, length, BinaryWriter2.WriteInt(2, Value));
    }
}
