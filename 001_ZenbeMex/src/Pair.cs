/*
 * Holds two values immutably and compares by value: two pairs are equal when each component is
 * equal under the default EqualityComparer. The hash mixes both component hashes with fixed
 * multiply-add constants, so equal pairs hash alike.
 */
using System;
using System.Collections.Generic;

internal sealed class Pair<T0, T1>
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly T0 first;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly T1 second;

    [System.Diagnostics.DebuggerHidden]
    public Pair(T0 firstValue, T1 secondValue)
    {
        first = firstValue;
        second = secondValue;
    }

    public T0 First()
    {
        return first;
    }

    public T1 Second()
    {
        return second;
    }

    [System.Diagnostics.DebuggerHidden]
    public override bool Equals(object obj)
    {
        // The reference check handles self-comparison, and as yields null for other types, so
        // those compare unequal.
        Pair<T0, T1> other = obj as Pair<T0, T1>;
        return (object)this == (object)other || other != null && System.Collections.Generic.EqualityComparer<T0>.Default.Equals(first, other.first) && System.Collections.Generic.EqualityComparer<T1>.Default.Equals(second, other.second);
    }

    [System.Diagnostics.DebuggerHidden]
    public override int GetHashCode()
    {
        return (-660538302 + System.Collections.Generic.EqualityComparer<T0>.Default.GetHashCode(first)) * -1521134295 + System.Collections.Generic.EqualityComparer<T1>.Default.GetHashCode(second);
    }

    [System.Diagnostics.DebuggerHidden]
    public override string ToString()
    {
        // A null component passes null to string.Format, which renders it as empty.
        return string.Format(null, StringTable.cgza(1247083474), first?.ToString(), second?.ToString());
    }
}
