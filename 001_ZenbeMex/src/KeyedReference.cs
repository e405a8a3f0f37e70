/*
 * Pairs a BigNumber2 target with the key parameters held by DiffieHellmanKey. Two instances are
 * equal when both the target and the parameters match, and the hash code XORs the target's hash
 * with the base hash.
 */
using System;

internal sealed class KeyedReference : DiffieHellmanKey
{
    private readonly BigNumber2 target;

    public KeyedReference(BigNumber2 target, ThreePartKey parameters)
        : base(true, parameters)
    {
        // A null target is rejected here, so Equals and GetHashCode can use it without checks.
        if (target == null)
            throw new ArgumentNullException(StringTable.GetString(1246149277));

        this.target = target;
    }

    public BigNumber2 GetTarget()
    {
        return target;
    }

    public override bool Equals(object obj)
    {
        if (obj == this)
            return true;
        KeyedReference other = obj as KeyedReference;
        if (other == null)
            return false;

        return MatchesKey(other);
    }

    protected bool MatchesKey(KeyedReference other)
    {
        return target.Equals(other.target) && MatchesParameters((DiffieHellmanKey)other);
    }

    public override int GetHashCode()
    {
        return target.GetHashCode() ^ base.GetHashCode();
    }
}
