/*
 * A key that wraps an array of CultureString items. Two instances are equal when the KeyBase
 * comparison agrees and the items match element by element in order, and the hash combines the key
 * with the items.
 */
using System;
using System.Diagnostics;
using System.Linq;

internal sealed class ItemSequence3 : KeyBase, IEquatable<ItemSequence3>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly CultureString[] _items;

    public ItemSequence3(CultureString[] items) : this(items, 0) { }

    public ItemSequence3(CultureString[] items, ChunkTag tag) : base(KeyKind.MultiLocalizedUnicode, tag)
    {
        // A null array is rejected here, so Items never returns null.
        _items = items ?? throw new ArgumentNullException(StringTable2.Lookup(-2077859964));
    }

    public CultureString[] Items()
    {
        // Returns the stored array itself, so changes made through it alter equality and hashing.
        return _items;
    }

    public override bool Equals(KeyBase other)
    {
        ItemSequence3 x = other as ItemSequence3;
        return x != null && Equals(x);
    }

    public bool Equals(ItemSequence3 other)
    {
        if (other == null)
            return false;
        if (this == other)
            return true;
        return base.Equals((KeyBase)other) && Items().SequenceEqual(other.Items()); 
    }

    public override bool Equals(object other)
    {
        ItemSequence3 x = other as ItemSequence3;
        return x != null && Equals(x);
    }

    public override int GetHashCode()
    {
        return HashCombiner3.Combine(GetKey(), Items());
    }
}
