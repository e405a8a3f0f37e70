/*
 * Cache key built from two FloatRect values and a UnitKind, with value equality and a matching
 * hash. The owner passed to the constructor is stored but takes no part in Equals or GetHashCode.
 * Keys with different owners but equal rectangles and version therefore compare equal.
 */
using System;

internal sealed class CacheKey4 : ResourceKey4
{
    private FloatRect first;
    private FloatRect second;
    private UnitKind version;
    private IndexWrapper owner;

    public CacheKey4(IndexWrapper owner)
    {
        this.owner = owner;
    }

    public IndexWrapper GetOwner()
    {
        return this.owner;
    }

    public FloatRect GetFirst()
    {
        return this.first;
    }

    public void SetFirst(FloatRect value)
    {
        this.first = value;
    }

    public FloatRect GetSecond()
    {
        return this.second;
    }

    public void SetSecond(FloatRect value)
    {
        this.second = value;
    }

    public UnitKind GetVersion()
    {
        return this.version;
    }

    public void SetVersion(UnitKind value)
    {
        this.version = value;
    }

    protected System.Boolean IsEqualTo(CacheKey4 other)
    {
        if (this.first.Equals(other.first) && this.second.Equals(other.second))
        {
            return this.version == other.version;
        }

        return false;
    }

    public override System.Boolean Equals(System.Object obj)
    {
        if (obj == null)
        {
            return false;
        }

        if (this == (System.Object)obj)
        {
            return true;
        }

        // Requires the exact same runtime type, so a derived-type instance never equals this one
        // even when its fields match.
        if (obj.GetType() != this.GetType())
        {
            return false;
        }

        return this.IsEqualTo((CacheKey4)obj);
    }

    public override System.Int32 GetHashCode()
    {
        // Combines the three fields with the multiplier 397, using the same fields that Equals
        // compares, so equal keys hash alike.
        return ((this.first.GetHashCode() * 397) ^ this.second.GetHashCode()) * 397 ^ (System.Int32)this.version;
    }
}
