/*
 * Holds a non-empty array of CompoundItem as a tree node. It is built from an array, a single
 * item, or items that ArgumentList parses from a value or a SourceStream; Wrap maps null to null
 * and returns an existing list unchanged. ToArray hands out a shallow copy so callers cannot
 * replace the stored elements, and ToEnumerable wraps the items in a ValueCollection2.
 */
using System;

internal sealed class CompoundItemList : NodeBase2
{
    private readonly CompoundItem[] items;

    public CompoundItemList(CompoundItem[] items)
    {
        object[] values = items;

        // A null or empty array throws NullReferenceException, while the single-item constructor
        // throws ArgumentNullException for a null item.
        if (ByteArrayHelper.IsNullOrEmptyArray(values))
            throw new NullReferenceException(StringTable2.Lookup(-2077928778));

        this.items = items;
    }

    public CompoundItemList(CompoundItem item)
    {
        items = new[] { item ?? throw new ArgumentNullException(StringTable2.Lookup(-2077928707)) };
    }

    public static CompoundItemList Wrap(object value)
    {
        if (value == null)
            return null;

        CompoundItemList list = value as CompoundItemList;
        if (list != null)
            return list;

        return new CompoundItemList(ArgumentList.Parse(value));
    }

    public static CompoundItemList WrapSource(SourceStream source, bool explicitTagging)
    {
        return new CompoundItemList(ArgumentList.Parse(source, explicitTagging));
    }

    public static CompoundItemList FromDataSource(SourceStream source, bool explicitTagging)
    {
        return new CompoundItemList(ArgumentList.ParseAll(source, explicitTagging));
    }

    public CompoundItem[] ToArray()
    {
        return (CompoundItem[])items.Clone();
    }

    public override AsnObject ToEnumerable()
    {
        NodeBase2[] nodes = items;
        return new ValueCollection2(nodes);
    }
}
