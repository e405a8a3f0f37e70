/*
 * Immutable two-value tuple that compares, hashes and prints by the values of both members.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class Pair4<T0, T1>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly T0 first;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly T1 second;

    [DebuggerHidden]
    public Pair4(T0 first, T1 second)
    {
        this.first = first;
        this.second = second;
    }

    public T0 First() =>
        first;

    public T1 Second() =>
        second;

    [DebuggerHidden]
    public override bool Equals(object obj)
    {
        Pair4<T0, T1> other;
        // Equal when it is the same instance, or when obj is a pair with identical type arguments
        // whose members match under the default comparers; any other object or null gives false.
        return this == (other = obj as Pair4<T0, T1>) || other != null && EqualityComparer<T0>.Default.Equals(first, other.first) && EqualityComparer<T1>.Default.Equals(second, other.second);
    }

    [DebuggerHidden]
    public override int GetHashCode() =>
        (EqualityComparer<T0>.Default.GetHashCode(first) + 1763946614) * -1521134295 + EqualityComparer<T1>.Default.GetHashCode(second);

    [DebuggerHidden]
    public override string ToString() =>
        string.Format(null, "{{ <>h__TransparentIdentifier11 = {0}, spanEndIndex = {1} }}", first?.ToString(), second?.ToString());
}
