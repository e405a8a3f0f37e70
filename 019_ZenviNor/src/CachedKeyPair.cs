/*
 * Cache key that adds an owner, flags and a ShortPoint array to the base key's identity. Equals
 * needs the exact same runtime type, then compares base state, owner (nulls allowed), flags and
 * items element-wise; GetHashCode mixes the same four parts with the factor 397, using 0 for a
 * null owner.
 */
using System;

internal sealed class CachedKeyPair : FileCacheKey
{
    private GridBox owner;
    private uint flags;
    private ShortPoint[] items;

    internal GridBox GetOwner() => owner;
    internal void SetOwner(GridBox value) => owner = value;

    internal uint GetFlags() => flags;
    internal void SetFlags(uint value) => flags = value;

    internal ShortPoint[] GetItems() => items;
    internal void SetItems(ShortPoint[] value) => items = value;

    protected bool IsEqualTo(CachedKeyPair other)
        => IsSameAs(other) && object.Equals(owner, other.owner) && flags == other.flags && TextLayout2.ArraysEqual(items, other.items);

    public override bool Equals(object obj)
    {
        if (obj == null)
            return false;

        if ((object)this == obj)
            return true;

        return obj.GetType() == GetType() && IsEqualTo((CachedKeyPair)obj);
    }

    public override int GetHashCode()
        => ((base.GetHashCode() * 397 ^ (owner != null ? owner.GetHashCode() : 0)) * 397 ^ (int)flags) * 397 ^ ArrayHelper.GetArrayHashCode(items);
}
