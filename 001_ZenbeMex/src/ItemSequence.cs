using System;
using System.Diagnostics;
using System.Linq;

/// <summary>
/// Key made of a non-empty array of VertexGroupSet elements that all share one group count.
/// Equality and hashing cover the base key, that count and the elements in order.
/// </summary>
internal sealed class ItemSequence : KeyBase, IEquatable<ItemSequence>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly VertexGroupSet[] elements;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly ushort elementLength;

    public ItemSequence(VertexGroupSet[] list)
        : this(list, default(ResourceKind))
    {
    }

    public ItemSequence(VertexGroupSet[] list, ResourceKind bitfield)
        : base((KeyKind)1919120178u, bitfield)
    {
        // The list must be non-null and non-empty, because the group count is read from list[0].
        Guard.dhlr(list, StringTable.cgza(1246196757));
        Guard.dhlr(list.Length != 0, StringTable.cgza(1246196757), StringTable.cgza(1246196736));
        elements = list;
        elementLength = (ushort)list[0].GetGroups().Length;
        // Runs after elementLength is set because HasDifferentLength compares against it; any
        // element whose group count differs from the first element's fails the guard.
        Guard.dhls(list.Any(HasDifferentLength), StringTable.cgza(1246196757), StringTable.cgza(1246194648));
    }

    public override bool Equals(KeyBase other)
    {
        return Equals(other as ItemSequence);
    }

    public bool Equals(ItemSequence other)
    {
        if (other == null)
        {
            return false;
        }
        if ((object)this == other)
        {
            return true;
        }
        // Elements are compared pairwise in order through their own Equals, so the same sets in a
        // different order are unequal.
        return base.Equals((KeyBase)other) && GetElementLength() == other.GetElementLength() && GetElements().SequenceEqual(other.GetElements());
    }

    public override bool Equals(object other)
    {
        return Equals(other as ItemSequence);
    }

    public override int GetHashCode()
    {
        return HashHelper2.ztj(bofu(), GetElementLength(), GetElements());
    }

    public ushort GetElementLength()
    {
        return elementLength;
    }

    public VertexGroupSet[] GetElements()
    {
        return elements;
    }

    private bool HasDifferentLength(VertexGroupSet item)
    {
        return item.GetGroups().Length != GetElementLength();
    }
}
