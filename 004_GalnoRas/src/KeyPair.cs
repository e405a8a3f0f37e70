/*
 * Holds two required big numbers and an integer as cipher parameters, with value equality over all
 * three.
 */
using System;

internal sealed class KeyPair : ICipherParameters
{
    private readonly BigNumber primary;
    private readonly BigNumber secondary;
    private readonly int rank;

    /// <summary>
    /// Null numbers are rejected, but the integer gets no range check.
    /// </summary>
    public KeyPair(BigNumber p, BigNumber g, int l)
    {
        if (p == null) throw new ArgumentNullException("p");
        if (g == null) throw new ArgumentNullException("g");

        this.primary = p;
        this.secondary = g;
        this.rank = l;
    }

    public BigNumber GetPrimary() { return primary; }

    public BigNumber GetSecondary() { return secondary; }

    public int GetRank() { return rank; }

    public override bool Equals(object obj)
    {
        if (obj == this)
        {
            return true;
        }

        var other = obj as KeyPair;

        if (other == null)
        {
            return false;
        }

        return EqualsKeys(other);
    }

    /// <summary>
    /// Expects a non-null argument; Equals filters out null and non-KeyPair objects before calling
    /// it.
    /// </summary>
    protected bool EqualsKeys(KeyPair other)
    {
        return primary.Equals(other.primary)
            && secondary.Equals(other.secondary)
            && rank == other.rank;
    }

    public override int GetHashCode()
    {
        // XOR of the three parts; equal pairs hash equal, but swapping primary and secondary gives
        // the same hash too.
        return primary.GetHashCode() ^ secondary.GetHashCode() ^ rank;
    }
}
