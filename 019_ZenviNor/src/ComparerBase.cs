/*
 * Abstract IComparer base; subclasses supply Compare and share a protected Weight.
 */
using System.Collections.Generic;

abstract class ComparerBase<T> : IComparer<T>
{
    protected double Weight;
    public abstract int Compare(T x, T y);
}
