using System;
using System.Collections.Generic;

/// <summary>
/// Compares two items through a <see cref="Comparison{T}"/> delegate.
/// </summary>
internal sealed class ComparisonComparer<T> : IComparer<T>
{
    private readonly Comparison<T> comparison;

    public ComparisonComparer(Comparison<T> comparison)
    {
        this.comparison = comparison;
    }

    public int Compare(T x, T y)
    {
        return this.comparison(x, y);
    }
}
