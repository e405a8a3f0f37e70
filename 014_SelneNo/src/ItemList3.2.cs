/*
 * Wraps a sequence of Node-derived items, checked by ArgumentGuard.RequireNotNull in the
 * constructor. A default instance, Empty included, holds null and enumerates as empty. Equality
 * and hashing go by the wrapped sequence object, not its elements.
 */
using System;
using System.Collections;
using System.Collections.Generic;

[CustomMarker]
internal struct ItemList3<T0> :
    IItemList<T0>, IEnumerable<T0>, IEnumerable, IEquatable<ItemList3<T0>> where T0 : Node
{
    private readonly IEnumerable<T0> items;

    public ItemList3(IEnumerable<T0> items)
    {
        ArgumentGuard.RequireNotNull(items, StringTable.GetString(1523572461));
        this.items = items;
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public static readonly ItemList3<T0> Empty;

    public IEnumerator<T0> GetEnumerator()
    {
        // A default instance enumerates as an empty sequence instead of throwing on null.
        return (items ?? (IEnumerable<T0>)new T0[0]).GetEnumerator();
    }

    public bool Equals(ItemList3<T0> other)
    {
        // object.Equals is true for the same reference or two nulls and otherwise defers to the
        // sequence's own Equals, so wrappers of two distinct lists with equal items compare
        // unequal unless that type overrides Equals.
        return object.Equals(items, other.items);
    }

    public override bool Equals(object obj)
    {
        if (obj is ItemList3<T0>)
        {
            ItemList3<T0> other = (ItemList3<T0>)obj;
            return Equals(other);
        }

        return false;
    }

    public override int GetHashCode()
    {
        IEnumerable<T0> source = items;
        if (source == null)
        {
            return 0;
        }

        return source.GetHashCode();
    }
}
