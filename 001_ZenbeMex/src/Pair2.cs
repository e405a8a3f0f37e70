/*
 * Holds two readonly elements with value equality. Two pairs are equal when both elements match
 * under the default equality comparers, and GetHashCode combines the same comparers' hashes, so
 * equal pairs hash alike and can serve as dictionary keys.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

internal sealed class Pair2<T0, T1>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly T0 FirstElement;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly T1 SecondElement;

    [DebuggerHidden]
    public Pair2(T0 first, T1 second)
    {
        FirstElement = first;
        SecondElement = second;
    }

    public T0 GetFirst()
    {
        return FirstElement;
    }

    public T1 GetSecond()
    {
        return SecondElement;
    }

    [DebuggerHidden]
    public override bool Equals(object obj)
    {
        Pair2<T0, T1> other = obj as Pair2<T0, T1>;
        // The same instance returns true at once; null or any other type, including a Pair2 with
        // other type arguments, returns false.
        return (object)this == (object)other || (other != null && EqualityComparer<T0>.Default.Equals(FirstElement, other.FirstElement) && EqualityComparer<T1>.Default.Equals(SecondElement, other.SecondElement));
    }

    [DebuggerHidden]
    public override int GetHashCode()
    {
        // Multiply-add over both hashes wraps in the default unchecked context, and a null element
        // hashes as 0 through the default comparer.
        return (-660538302 + EqualityComparer<T0>.Default.GetHashCode(FirstElement)) * -1521134295 + EqualityComparer<T1>.Default.GetHashCode(SecondElement);
    }

    [DebuggerHidden]
    public override string ToString()
    {
        // A null element is passed to the format as null.
        return string.Format(null, StringTable2.Lookup(-2076845774), (object)FirstElement?.ToString(), (object)SecondElement?.ToString());
    }
}
