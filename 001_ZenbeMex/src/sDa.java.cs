/*
 * Orders pDa items by an integer key that weights f() by 1000 and e() by 100, returning the
 * difference between the two keys.
 */
using System.Collections;
using System.Collections.Generic;

internal sealed class sDa : IComparer<pDa>
{
    public sDa()
    {
    }

    public int Compare(pDa first, pDa second)
    {
        int firstKey = (first.f() * 1000 + (first.e() * 100 + (int) second.g()));
        int secondKey = (second.f() * 1000 + (second.e() * 100 + (int) first.g()));
        return firstKey - secondKey;
    }
}
