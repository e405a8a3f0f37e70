/*
 * Adds a key to an asymmetric key. Equality requires the same type family, an equal key and
 * HasEqualParameters on the base. The hash XORs the base hash with the key hash, and a null key
 * leaves the base hash unchanged.
 */
using System;

internal class KeyedItem3 : AsymmetricKey
{
    private readonly PairKey key;

    protected KeyedItem3(bool isPrivate, PairKey key) : base(isPrivate)
    {
        this.key = key;
    }

    public PairKey GetKey()
    {
        return key;
    }

    public override bool Equals(object obj)
    {
        if (obj == this)
            return true;
        KeyedItem3 other = obj as KeyedItem3;
        if (other == null)
            return false;
        return IsSameAs(other);
    }

    protected bool IsSameAs(KeyedItem3 other)
    {
        // object.Equals treats two null keys as equal and a null against a non-null key as
        // unequal.
        return object.Equals(key, other.key) && HasEqualParameters(other);
    }

    public override int GetHashCode()
    {
        int hash = base.GetHashCode();
        if (key != null)
            hash ^= key.GetHashCode();
        return hash;
    }
}
