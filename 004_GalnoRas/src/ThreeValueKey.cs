/*
 * Holds three required BigNumber values and an optional RangeBounds, and the constructor rejects
 * null numbers. Equality and hashing use the three numbers only.
 */
using System;

internal sealed class ThreeValueKey : ICipherParameters
{
    private readonly BigNumber _first;
    private readonly BigNumber _second;
    private readonly BigNumber _third;
    private readonly RangeBounds _options;

    public ThreeValueKey(BigNumber p, BigNumber q, BigNumber a, RangeBounds parameters)
    {
        if (p == null)
        {
            throw new ArgumentNullException("p");
        }

        if (q == null)
        {
            throw new ArgumentNullException("q");
        }

        if (a == null)
        {
            throw new ArgumentNullException("a");
        }

        _first = p;
        _second = q;
        _third = a;
        // Parameters is not null-checked and is stored as given.
        _options = parameters;
    }

    public BigNumber FirstValue()
    {
        return _first;
    }

    public BigNumber SecondValue()
    {
        return _second;
    }

    public BigNumber ThirdValue()
    {
        return _third;
    }

    public RangeBounds Options()
    {
        return _options;
    }

    public override bool Equals(object obj)
    {
        if (ReferenceEquals(obj, this))
        {
            return true;
        }

        ThreeValueKey other = obj as ThreeValueKey;
        if (other == null)
        {
            return false;
        }

        return IsEqualTo(other);
    }

    protected bool IsEqualTo(ThreeValueKey other)
    {
        // Options is left out, so keys that differ only in their RangeBounds are equal.
        return _first.Equals(other._first) && _second.Equals(other._second) && _third.Equals(other._third);
    }

    public override int GetHashCode()
    {
        // XOR makes the hash independent of order: swapping the first and second values gives the
        // same hash, and two equal values cancel.
        return _first.GetHashCode() ^ _second.GetHashCode() ^ _third.GetHashCode();
    }
}
