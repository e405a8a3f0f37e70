/*
 * Immutable cipher parameter that holds two required BigNumber values and an integer index, with
 * value equality over all three; the two-argument constructor uses index 0.
 */
using System;

internal sealed class DualKeyPair
    : ICipherParameters
{
    private readonly BigNumber firstKey;
    private readonly BigNumber secondKey;
    private readonly int keyIndex;

    public DualKeyPair(BigNumber key, BigNumber iv)
        : this(key, iv, 0)
    {
    }

    public DualKeyPair(BigNumber key, BigNumber iv, int size)
    {
        // Both numbers must be non-null, but the index is not checked, so any int, including a
        // negative one, is kept as given.
        if (key == null)
        {
            throw new ArgumentNullException(StringTable2.Lookup(-2077760350));
        }
        if (iv == null)
        {
            throw new ArgumentNullException(StringTable2.Lookup(-2077760289));
        }
        firstKey = key;
        secondKey = iv;
        keyIndex = size;
    }

    public BigNumber GetFirstKey()
    {
        return firstKey;
    }

    public BigNumber GetSecondKey()
    {
        return secondKey;
    }

    public int GetKeyIndex()
    {
        return keyIndex;
    }

    public override bool Equals(object obj)
    {
        if (obj == this)
            return true;

        DualKeyPair data = obj as DualKeyPair;
        if (data == null)
            return false;

        return KeysEqual(data);
    }

    protected bool KeysEqual(DualKeyPair other)
    {
        // Both keys are non-null by construction, so calling Equals on them needs no null guard.
        return firstKey.Equals(other.firstKey)
            && secondKey.Equals(other.secondKey)
            && keyIndex == other.keyIndex;
    }

    public override int GetHashCode()
    {
        // XOR keeps this consistent with Equals, because equal pairs hash alike; swapping the two
        // numbers gives the same hash, but not equality unless the numbers are equal.
        return firstKey.GetHashCode()
            ^ secondKey.GetHashCode()
            ^ keyIndex;
    }
}
