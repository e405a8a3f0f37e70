/*
 * Holds a BigNumber that is checked once when constructed and then exposed read-only through
 * GetKey. Both constructors apply the same range check and differ only in the kind of object
 * passed to the base class.
 */
using System;

internal sealed class BoundedKey : ElementWrapper2
{
    private readonly BigNumber key;
    public BoundedKey(BigNumber value, KeyPair keyPair) : base(true, keyPair)
    {
        // Rejects the value when axjm() is below 1, axjc() exceeds 256, or the value is not
        // strictly less than GetResolved().fawe(); the base constructor has already run, so
        // GetResolved is available here.
        if ((value.axjm() < 1) || (value.axjc() > 256) || value.CompareTo(GetResolved().fawe()) >= 0)
            throw new ArgumentException(StringTable2.Lookup(-2077759627), StringTable2.Lookup(-2077759604));

        key = value;
    }

    public BoundedKey(BigNumber value, ResourceKey2 resourceKey) : base(true, resourceKey)
    {
        if ((value.axjm() < 1) || (value.axjc() > 256) || value.CompareTo(GetResolved().fawe()) >= 0)
            throw new ArgumentException(StringTable2.Lookup(-2077759627), StringTable2.Lookup(-2077759559));

        key = value;
    }

    public BigNumber GetKey() { return key; }
}
