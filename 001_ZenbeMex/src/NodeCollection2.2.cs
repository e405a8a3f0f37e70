/// <summary>
/// Node collection built on vqy. Its Create factories return the shared Empty instance for empty
/// input and, where they allow it, for null; otherwise they wrap the given nodes.
/// Create(ArgumentList) returns an existing NodeCollection2 as is and otherwise hands the list's
/// ammk array on with the copy flag false. Several lists are first merged by ArgumentList.amml. The
/// overrides supply the segments, iterator, mapper, walker and cursor the base asks for, and kind 1
/// segments use a TaggedStreamEncoder over ammk written with that kind.
/// </summary>
internal sealed class NodeCollection2 : vqy {
    public NodeCollection2() {
    }
    public NodeCollection2(NodeBase2 node) : base(node) {
    }
    public NodeCollection2(NodeBase2 first, NodeBase2 second) : base(first, second) {
    }
    public NodeCollection2(params NodeBase2[] nodes) : base(nodes) {
    }
    public NodeCollection2(ItemList5 items) : base(items) {
    }
    public NodeCollection2(System.Collections.Generic.IReadOnlyCollection<NodeBase2> nodes) : base(nodes) {
    }
    internal NodeCollection2(NodeBase2[] nodes, bool copy) : base(nodes, copy) {
    }
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly NodeCollection2 Empty = new NodeCollection2();
    /// <summary>
    /// Null or zero lists give Empty. One list goes through Create(ArgumentList) and may come back
    /// as the same object. Two or more are merged by amml and passed on with the copy flag false.
    /// </summary>
    public static NodeCollection2 Create(ArgumentList[] lists) {
        if (lists == null) {
            return Empty;
        }
        switch (lists.Length) {
        case 0:
            return Empty;
        case 1:
            return Create(lists[0]);
        default:
            return CreateNoCopy(ArgumentList.amml(lists));
        }
    }
    public static NodeCollection2 Create(System.Collections.Generic.IReadOnlyCollection<NodeBase2> nodes) {
        // A null collection is not checked here and fails when Count is read.
        if (nodes.Count >= 1) {
            return new NodeCollection2(nodes);
        }
        return Empty;
    }
    public static NodeCollection2 Create(NodeBase2 node) {
        return new NodeCollection2(node);
    }
    public static NodeCollection2 Create(NodeBase2 first, NodeBase2 second) {
        return new NodeCollection2(first, second);
    }
    /// <summary>
    /// Unlike CreateNullable, a null array throws here; a zero-length array gives Empty.
    /// </summary>
    public static NodeCollection2 Create(NodeBase2[] nodes) {
        if (nodes == null) {
            throw new System.ArgumentNullException(StringTable2.Lookup(-2077907073));
        }
        if (nodes.Length >= 1) {
            return new NodeCollection2(nodes);
        }
        return Empty;
    }
    /// <summary>
    /// Null passes through as null, while a zero-length array still gives Empty.
    /// </summary>
    public static NodeCollection2 CreateNullable(NodeBase2[] nodes) {
        if (nodes == null) {
            return null;
        }
        if (nodes.Length >= 1) {
            return new NodeCollection2(nodes);
        }
        return Empty;
    }
    public static NodeCollection2 Create(ArgumentList list) {
        NodeCollection2 collection = list as NodeCollection2;
        if (collection != null) {
            return collection;
        }
        return CreateNoCopy(list.ammk);
    }
    public static NodeCollection2 Create(ItemList5 items) {
        if (items.Count >= 1) {
            return new NodeCollection2(items);
        }
        return Empty;
    }
    /// <summary>
    /// The array must not be null, since Length is read first. A zero-length array gives Empty;
    /// otherwise the base receives the array with the copy flag false.
    /// </summary>
    internal static NodeCollection2 CreateNoCopy(NodeBase2[] nodes) {
        if (nodes.Length >= 1) {
            return new NodeCollection2(nodes, false);
        }
        return Empty;
    }
    internal override IFrameSink CreateSegment(int kind) {
        // Only kind 1 is handled here, with start 0 and length 16; other kinds go to the base.
        if (1 != kind) {
            return base.CreateSegment(kind);
        }
        return new TaggedStreamEncoder(0, 16, BinaryWriter2.WriteInt(kind, ammk));
    }
    internal override IFrameSink CreateSegmentRange(int kind, int start, int length) {
        // Same as CreateSegment, but kind 1 uses the caller's start and length.
        if (1 != kind) {
            return base.CreateSegmentRange(kind, start, length);
        }
        return new TaggedStreamEncoder(start, length, BinaryWriter2.WriteInt(kind, ammk));
    }
    internal override ContextRef2 CreateIterator() {
        return new SegmentedBuffer(ammq());
    }
    internal override TaggedStructure CreateMapper() {
        return new ffc((ArgumentList)this);
    }
    internal override ByteSource2 CreateWalker() {
        return new ByteArraySource(ammr());
    }
    internal override Asn1Collection CreateCursor() {
        return new FugSequence(false, ammk);
    }
}
