/*
 * Holds three BigNumber values and an optional sya value as one ICipherParameters object.
 * Construction rejects null for any of the three numbers, but not for the options. Equality and
 * hashing look only at the three numbers, so two instances that differ only in options compare
 * equal.
 */
using System;

internal sealed class CompositeKey3 : ICipherParameters
{
    private readonly BigNumber first;
    private readonly BigNumber second;
    private readonly BigNumber third;
    private readonly sya options;

    /// <summary>
    /// Passes null for options, which GetOptions then returns.
    /// </summary>
    public CompositeKey3(BigNumber first, BigNumber second, BigNumber third) : this(first, second, third, null)
    {
    }

    public CompositeKey3(BigNumber first, BigNumber second, BigNumber third, sya options)
    {
        // The numbers are checked in order, so with several nulls the exception names the first
        // one.
        if (first == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2077761087));
        if (second == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2077761026));
        if (third == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2077761045));

        this.first = first;
        this.second = second;
        this.third = third;
        this.options = options;
    }

    public BigNumber GetFirstKey()
    {
        return first;
    }

    public BigNumber GetSecondKey()
    {
        return second;
    }

    public BigNumber GetThirdKey()
    {
        return third;
    }

    public sya GetOptions()
    {
        return options;
    }

    /// <summary>
    /// Checks for the same reference first, then returns false for null or any other type before
    /// comparing the numbers.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (obj == this)
            return true;

        CompositeKey3 other = obj as CompositeKey3;
        if (other == null)
            return false;

        return KeysEqual(other);
    }

    /// <summary>
    /// Compares the numbers pairwise with BigNumber.Equals; options take no part.
    /// </summary>
    protected bool KeysEqual(CompositeKey3 other)
    {
        return first.Equals(other.first)
            && second.Equals(other.second)
            && third.Equals(other.third);
    }

    /// <summary>
    /// XOR ignores order, so swapping first and third gives the same hash; keys that are equal
    /// always hash alike.
    /// </summary>
    public override int GetHashCode()
    {
        return first.GetHashCode()
            ^ second.GetHashCode()
            ^ third.GetHashCode();
    }
}
