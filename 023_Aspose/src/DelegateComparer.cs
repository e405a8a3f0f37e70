/*
 * Adapts a Comparison delegate to IComparer; a null delegate is rejected at construction, and
 * Compare forwards both arguments unchanged.
 */
using System;
using System.Collections.Generic;

internal sealed class DelegateComparer<T> : IComparer<T>
{
    private readonly Comparison<T> comparison;

    public DelegateComparer(Comparison<T> comparison)
    {
        if (comparison == null)
        {
            throw new ArgumentNullException(ResourceCache.Lookup(596686937));
        }

        this.comparison = comparison;
    }

    public int Compare(T x, T y)
    {
        return this.comparison(x, y);
    }
}
