/*
 * Adds a key to FlaggedEquatable and bases equality and hashing on it. Items are equal when keys
 * match under object.Equals (null matching null) and FlagsEqual agrees; the hash XORs in the key's
 * hash when a key is set.
 */
using System;
#pragma warning disable 109,660,661 // Suppress reports of hiding inherited members
internal abstract class KeyedItem : FlaggedEquatable
{
    readonly Key key;
    protected KeyedItem(bool flag, Key key) : base(flag)
    {
        this.key = key;
    }
    public Key GetKey()
    {
        return key;
    }
    public override bool Equals(object value)
    {
        if (value == this)
        {
            return true;
        }
        // Any KeyedItem subclass qualifies, so items of different subclasses can compare equal.
        KeyedItem other = value as KeyedItem;
        if (other == null)
        {
            return false;
        }
        return KeyEquals(other);
    }
    protected bool KeyEquals(KeyedItem other)
    {
        if (!object.Equals(key, other.key))
        {
            return false;
        }
        return FlagsEqual(other);
    }
    public override int GetHashCode()
    {
        int hash = base.GetHashCode();
        if (key != null)
        {
            hash ^= key.GetHashCode();
        }
        return hash;
    }
}
