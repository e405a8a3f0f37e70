/*
 * Adapts a Comparison<T> delegate to IComparer<T>; null is rejected at construction, so Compare
 * calls the delegate without checking it.
 */
using System;
using System.Collections.Generic;

internal sealed class DelegateComparer<T> : IComparer<T> {
    private readonly Comparison<T> comparison;
    public DelegateComparer(Comparison<T> a) {
        if (a == null) {
            throw new ArgumentNullException(StringTable.GetString(1523011923));
        }
        comparison = a;
    }
    public int Compare(T a, T b) {
        return comparison(a, b);
    }
}
