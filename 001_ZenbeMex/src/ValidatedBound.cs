/*
 * Holds a number checked against a CompositeKey3 at construction. It equals another instance only
 * when both numbers are equal and IsSameIdentity holds.
 */
using System;

internal sealed class ValidatedBound : IdentifiedEntity
{
    private readonly BigNumber bound;

    public ValidatedBound(BigNumber value, CompositeKey3 key) : base(false, key)
    {
        if (value == null)
            throw new ArgumentNullException(ggp.blia(-2077761507));

        bound = Validate(value, key);
    }

    private static BigNumber Validate(BigNumber value, CompositeKey3 key)
    {
        // A null key skips every check. Otherwise the value must lie between axie and the first
        // key's axjp(axie), inclusive, and axja with the second and first keys must equal axid.
        if (key != null)
        {
            bool invalid =
                value.CompareTo(BigNumber.axie) < 0 ||
                value.CompareTo(key.GetFirstKey().axjp(BigNumber.axie)) > 0 ||
                !value.axja(key.GetSecondKey(), key.GetFirstKey()).Equals(BigNumber.axid);

            if (invalid)
                throw new ArgumentException(ggp.blia(-2077761526));
        }

        return value;
    }

    public BigNumber GetBound()
    {
        return bound;
    }

    public override bool Equals(object obj)
    {
        if (obj == this)
            return true;

        var other = obj as ValidatedBound;

        return other != null && EqualsBound(other);
    }

    protected bool EqualsBound(ValidatedBound other)
    {
        return
            bound.Equals(other.bound) &&
            IsSameIdentity(other);
    }

    public override int GetHashCode()
    {
        return bound.GetHashCode() ^ base.GetHashCode();
    }
}
