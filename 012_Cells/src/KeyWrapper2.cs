/*
 * Wraps a BigNumber2 as a key of Kind 1. Equals and GetHashCode defer to the wrapped number, so
 * two wrappers over equal numbers compare equal.
 */
using System;
internal sealed class KeyWrapper2 : IKeyReference
{
    protected readonly BigNumber2 Inner;
    internal KeyWrapper2(BigNumber2 a)
    {
        Inner = a;
    }

    public BigNumber2 Wrapped()
    {
        return Inner;
    }

    public int Kind()
    {
        return 1;
    }

    public override bool Equals(object a)
    {
        if (this == a)
        {
            return true;
        }
        // Null or any other type yields false.
        KeyWrapper2 other = a as KeyWrapper2;
        if (other == null)
        {
            return false;
        }
        return Inner.Equals(other.Inner);
    }

    public override int GetHashCode()
    {
        return Inner.GetHashCode();
    }
}
