/*
 * Adapts a Comparison<T> delegate to IComparer<T>; a null delegate is rejected at construction,
 * and every Compare call forwards to the delegate.
 */
using System;
using System.Collections.Generic;

internal sealed class ComparisonComparer<T> : IComparer<T>
{
    private readonly Comparison<T> comparison;

    public ComparisonComparer(Comparison<T> c)
    {
        if (c == null)
        {
            throw new ArgumentNullException("");
        }

        comparison = c;
    }

    public int Compare(T x, T y)
    {
        return comparison(x, y);
    }
}
