/*
 * Pairs a FlagHolder key with an attribute collection. Equality and hashing use only the key, so
 * two instances with the same key but different attributes compare equal.
 */
using System;
using System.Collections;

internal sealed class CacheKey : AttributeCollection
{
    private readonly FlagHolder key;

    public CacheKey(FlagHolder key)
        : base(EnvironmentHelpers.NewHashtable())
    {
        this.key = key;
    }
    [Obsolete]
    public CacheKey(FlagHolder key, Hashtable attributes)
        : base(attributes)
    {
        this.key = key;
    }
    public CacheKey(FlagHolder key, IDictionary attributes)
        : base(attributes)
    {
        this.key = key;
    }

    public FlagHolder GetKey()
    {
        return key;
    }

    public override bool Equals(object obj)
    {
        CacheKey other = obj as CacheKey;
        if (other == null)
        {
            return false;
        }
        return key.Equals(other.key);
    }
    public override int GetHashCode()
    {
        // The hash is the bitwise complement of the key's hash, so equal keys still hash equally.
        return ~key.GetHashCode();
    }
}
