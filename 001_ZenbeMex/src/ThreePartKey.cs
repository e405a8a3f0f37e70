/*
 * Holds three required BigNumber2 parts and an optional KeyOption as an immutable
 * ICipherParameters2 value with value equality. Equals and GetHashCode look only at the three
 * parts, so keys that differ only in the extra part compare equal.
 */
using System;

internal sealed class ThreePartKey : ICipherParameters2
{
    public ThreePartKey(BigNumber2 lt, BigNumber2 gt, BigNumber2 at) : this(lt, gt, at, null)
    {
    }

    public ThreePartKey(BigNumber2 lt, BigNumber2 gt, BigNumber2 at, KeyOption index)
    {
        // Each null part throws ArgumentNullException with a parameter name taken from the string
        // table; the KeyOption may be null, and the three-argument constructor passes null for it.
        if (lt == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1246149310));
        }

        if (gt == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1246149291));
        }

        if (at == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1246149280));
        }

        this.first = lt;
        this.second = gt;
        this.third = at;
        this.extra = index;
    }

    public BigNumber2 GetFirstPart()
    {
        return this.first;
    }

    public BigNumber2 GetSecondPart()
    {
        return this.second;
    }

    public BigNumber2 GetThirdPart()
    {
        return this.third;
    }

    public KeyOption GetExtraPart()
    {
        return this.extra;
    }

    public override bool Equals(object obj)
    {
        if (obj == this)
        {
            return true;
        }

        ThreePartKey v = obj as ThreePartKey;
        if (v == null)
        {
            return false;
        }

        return this.IsEqualKey(v);
    }

    protected bool IsEqualKey(ThreePartKey v)
    {
        return this.first.Equals(v.first) && this.second.Equals(v.second) && this.third.Equals(v.third);
    }

    public override int GetHashCode()
    {
        // The XOR of the three part hashes agrees with Equals but ignores order, so keys with the
        // parts swapped get the same hash.
        return this.first.GetHashCode() ^ this.second.GetHashCode() ^ this.third.GetHashCode();
    }

    private readonly BigNumber2 first;
    private readonly BigNumber2 second;
    private readonly BigNumber2 third;
    private readonly KeyOption extra;
}
