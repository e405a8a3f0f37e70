/*
 * Holds a BigNumber bound that is checked against the resolved key's order when the object is
 * built.
 */
using System;

internal sealed class RangeLimit : ElementWrapper2
{
    public RangeLimit(BigNumber value, KeyPair keyPair) : base(false, keyPair)
    {
        // The base constructor runs first, so GetResolved already reflects the key. Values must be
        // at least 1 and below the order, so an order of 11 accepts 1 to 10. Both constructors
        // apply this check and differ only in key type and parameter name.
        if (value.GetSign() < 1 || value.CompareTo(GetResolved().GetOrder()) >= 0)
            throw new ArgumentException(StringTable2.Lookup(-2077759562), StringTable2.Lookup(-2077759538));
        this.bound = value;
    }

    public RangeLimit(BigNumber value, ResourceKey2 key) : base(false, key)
    {
        if (value.GetSign() < 1 || value.CompareTo(GetResolved().GetOrder()) >= 0)
            throw new ArgumentException(StringTable2.Lookup(-2077759562), StringTable2.Lookup(-2077759493));
        this.bound = value;
    }

    public BigNumber GetBound()
    {
        return this.bound;
    }

    private readonly BigNumber bound;
}
