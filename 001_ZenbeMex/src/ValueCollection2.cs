/*
 * An ArgumentList of NodeBase2 items whose factory methods return the shared Empty instance for
 * empty input, plus overrides that encode the items into several output forms. FromArray merges
 * multiple lists through ArgumentList.amml. FromList returns an existing ValueCollection2
 * unchanged and otherwise rebuilds one from its ammk array. The internal FromRawArray passes false
 * as the base constructor's copy flag, while the public array constructor does not pass that flag.
 */
using System;
using System.Collections.Generic;

internal class ValueCollection2 : ArgumentList
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly ValueCollection2 Empty = new ValueCollection2();

    public ValueCollection2()
    {
    }

    /// <summary>
    /// Null or zero lists give Empty, and a single list goes through FromList, returning it
    /// unchanged if it is already a ValueCollection2. Two or more lists are merged via amml.
    /// </summary>
    public static ValueCollection2 FromArray(ArgumentList[] lists)
    {
        if (lists == null)
            return Empty;

        switch (lists.Length)
        {
            case 0:
                return Empty;

            case 1:
                return FromList(lists[0]);
        }

        return FromRawArray(ArgumentList.amml(lists));
    }

    /// <summary>
    /// Zero items give Empty instead of a new instance; a null argument throws
    /// NullReferenceException on Count.
    /// </summary>
    public static ValueCollection2 FromSequence(ItemList5 items)
    {
        if (items.Count >= 1)
            return new ValueCollection2(items);

        return Empty;
    }

    public static ValueCollection2 FromCollection(System.Collections.Generic.IReadOnlyCollection<NodeBase2> items)
    {
        if (items.Count >= 1)
            return new ValueCollection2(items);

        return Empty;
    }

    public static ValueCollection2 FromSingle(NodeBase2 item)
    {
        return new ValueCollection2(item);
    }

    public static ValueCollection2 FromPair(NodeBase2 first, NodeBase2 second)
    {
        return new ValueCollection2(first, second);
    }

    /// <summary>
    /// Unlike FromNullableDescriptors, a null array throws here; an empty array still gives Empty.
    /// </summary>
    public static ValueCollection2 FromDescriptors(NodeBase2[] items)
    {
        if (items == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2077922917));

        if (items.Length >= 1)
            return new ValueCollection2(items);

        return Empty;
    }

    /// <summary>
    /// A null array returns null, while an empty array gives Empty.
    /// </summary>
    public static ValueCollection2 FromNullableDescriptors(NodeBase2[] items)
    {
        if (items == null)
            return null;

        if (items.Length >= 1)
            return new ValueCollection2(items);

        return Empty;
    }

    public static ValueCollection2 FromList(ArgumentList list)
    {
        if (list is ValueCollection2)
            return (ValueCollection2)list;

        return FromRawArray(list.ammk);
    }

    /// <summary>
    /// A null array throws NullReferenceException on Length, and an empty one gives Empty.
    /// </summary>
    internal static ValueCollection2 FromRawArray(NodeBase2[] items)
    {
        if (items.Length >= 1)
            return new ValueCollection2(items, false);

        return Empty;
    }

    public ValueCollection2(NodeBase2 item) : base(item)
    {
    }

    public ValueCollection2(NodeBase2 first, NodeBase2 second) : base(first, second)
    {
    }

    public ValueCollection2(params NodeBase2[] items) : base(items)
    {
    }

    public ValueCollection2(ItemList5 items) : base(items)
    {
    }

    public ValueCollection2(System.Collections.Generic.IReadOnlyCollection<NodeBase2> items) : base(items)
    {
    }

    internal ValueCollection2(NodeBase2[] items, bool copy) : base(items, copy)
    {
    }

    /// <summary>
    /// Encodes ammk with BinaryWriter2.WriteInt(3, ...); this one-argument form fixes offset 0 and
    /// length 16, while the three-argument form takes both from the caller.
    /// </summary>
    internal override IFrameSink achj(int tag)
    {
        return new EncodedBlock(0, 16, BinaryWriter2.WriteInt(3, ammk));
    }

    internal override IFrameSink achj(int tag, int offset, int length)
    {
        return new EncodedBlock(offset, length, BinaryWriter2.WriteInt(3, ammk));
    }

    /// <summary>
    /// Sealed, so subclasses cannot change these two forms. Unlike the IFrameSink forms, they call
    /// WriteInt without the 3.
    /// </summary>
    internal sealed override OrderedItem achj()
    {
        return new jch(0, 16, BinaryWriter2.WriteInt(ammk));
    }

    internal sealed override OrderedItem achj(int offset, int length)
    {
        return new jch(offset, length, BinaryWriter2.WriteInt(ammk));
    }

    internal override ContextRef2 achk()
    {
        return new ContextRef2(SegmentedBuffer.JoinSegments(ammq()), false);
    }

    internal override TaggedStructure achl()
    {
        return new TaggedStructure(this);
    }

    internal override ByteSource2 achm()
    {
        return ByteSequence.FromBuffer(ByteArraySource.devp(ammr()));
    }

    internal override Asn1Collection achn()
    {
        return new ShapeList(false, ammk);
    }

    /// <summary>
    /// The 16 passed to SizeOf2 matches the default length of the parameterless encoding overloads.
    /// </summary>
    internal static int ComputeCapacity(int count)
    {
        return BinaryWriter2.SizeOf2(16, count);
    }
}
