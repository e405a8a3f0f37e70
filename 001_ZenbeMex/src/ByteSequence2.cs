/// <summary>
/// A byte-content node whose constructors all forward to ContextRef2, the NodeBase2 one after
/// taking the node's encoding. Slot resolution keeps the base behaviour only for kind 3; for any
/// other kind both methods wrap the content bytes in a new BinaryPayload2, the ranged form passing
/// start and length through.
/// </summary>
internal class ByteSequence2 : ContextRef2
{
    public ByteSequence2(byte tag, int length) : base(tag, length)
    {
    }

    public ByteSequence2(byte[] bytes) : this(bytes, 0)
    {
    }

    public ByteSequence2(byte[] bytes, int padding) : base(bytes, padding)
    {
    }

    public ByteSequence2(int size) : base(size)
    {
    }

    public ByteSequence2(NodeBase2 node) : this(node.GetEncoded(), 0)
    {
    }

    internal ByteSequence2(byte[] bytes, bool copy) : base(bytes, copy)
    {
    }

    internal override IFrameSink ResolveSlot(int kind)
    {
        if (3 == kind)
        {
            return base.ResolveSlot(kind);
        }
        return new BinaryPayload2(0, 3, content);
    }

    internal override IFrameSink ResolveSlotRange(int kind, int start, int length)
    {
        if (3 == kind)
        {
            return base.ResolveSlotRange(kind, start, length);
        }
        return new BinaryPayload2(start, length, content);
    }
}
