/*
 * A key whose identity is a single Guid: its equality, hash code and text form all come from that
 * value.
 */
using System;

internal sealed class GuidKey : RecordBase
{
    private readonly Guid mGuid;
    internal GuidKey(Guid theUniqueKey)
    {
        mGuid = theUniqueKey;
    }
    protected bool SameGuid(GuidKey other)
    {
        return mGuid.Equals(other.mGuid);
    }
    public override bool Equals(object obj)
    {
        if (ReferenceEquals(null, obj))
            return false;
        if (ReferenceEquals(this, obj))
            return true;
        // Only an object of exactly the GuidKey type can compare equal.
        if (obj.GetType() != typeof(GuidKey))
            return false;
        return SameGuid((GuidKey)obj);
    }
    public override int GetHashCode()
    {
        return mGuid.GetHashCode();
    }
    public override string ToString()
    {
        return mGuid.ToString();
    }

    internal Guid GetGuid()
    {
        return mGuid;
    }
}
