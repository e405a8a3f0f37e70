/// <summary>
/// Three-slot composite key whose equality and hash depend on the LiteralValue in each slot, with
/// null allowed in any slot.
/// </summary>
internal sealed class Key2
{
    public Key2()
    {
    }

    public override bool Equals(object obj)
    {
        if (obj == (object)this)
            return true;

        // After reference identity, equality needs ObjectComparer.AreSameType to accept obj, then
        // object.Equals on each slot, where two nulls match.
        if (!ObjectComparer.AreSameType(this, obj))
            return false;

        Key2 other = (Key2)obj;
        return object.Equals(other.First, First) && object.Equals(other.Second, Second) && object.Equals(other.Third, Third);
    }

    public override int GetHashCode()
    {
        // Null slots add nothing and XOR ignores slot position, so an all-null key hashes to 0 and
        // keys with permuted slots hash alike.
        int hash = 0;
        if (First != null)
            hash ^= First.GetHashCode();
        if (Second != null)
            hash ^= Second.GetHashCode();
        if (Third != null)
            hash ^= Third.GetHashCode();
        return hash;
    }

    internal Key2 Clone()
    {
        Key2 clone = (Key2)this.MemberwiseClone();

        // Each non-null slot is replaced by what its own Clone returns; null slots stay null.
        if (mFirst != null)
            clone.mFirst = mFirst.Clone();
        if (mSecond != null)
            clone.mSecond = mSecond.Clone();
        if (mThird != null)
            clone.mThird = mThird.Clone();

        return clone;
    }

    internal LiteralValue First
    {
        get { return mFirst; }
        set { mFirst = value; }
    }

    internal LiteralValue Second
    {
        get { return mSecond; }
        set { mSecond = value; }
    }

    internal LiteralValue Third
    {
        get { return mThird; }
        set { mThird = value; }
    }

    private LiteralValue mFirst;
    private LiteralValue mSecond;
    private LiteralValue mThird;
}
