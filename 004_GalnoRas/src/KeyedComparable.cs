/// <summary>
/// Flag holder that is compared by its key.
/// </summary>
internal class KeyedComparable : FlagHolder
{
    private readonly CompositeKey2 _key;

    public KeyedComparable(bool flag, CompositeKey2 key) : base(flag)
    {
        _key = key;
    }

    public CompositeKey2 GetKey()
    {
        return _key;
    }

    public override bool Equals(object obj)
    {
        if (obj == this)
        {
            return true;
        }
        KeyedComparable other = obj as KeyedComparable;
        return other == null ? false : IsSameKey(other);
    }

    /// <summary>
    /// Two instances match only when their keys are equal by object.Equals, where two null keys
    /// count as equal, and the base flag also matches.
    /// </summary>
    protected bool IsSameKey(KeyedComparable other)
    {
        return Equals(_key, other._key) && HasSameFlag(other);
    }

    /// <summary>
    /// XORs the key's hash into the base hash; a null key leaves the base hash unchanged.
    /// </summary>
    public override int GetHashCode()
    {
        var hashCode = base.GetHashCode();
        if (_key != null)
        {
            hashCode ^= _key.GetHashCode();
        }
        return hashCode;
    }
}
