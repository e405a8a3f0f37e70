/*
 * Holds four values of independent types in a mutable value type with tuple semantics. Equality
 * and hashing pass each field through the default equality comparer for its type. Ordering
 * compares the fields in sequence, and the first non-zero result wins. The structural interface
 * versions do the same with a comparer the caller supplies. ToString and Label both print the
 * values as "(a, b, c, d)".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;

/// <summary>
/// Auto layout lets the runtime choose the memory order of the four fields; no member here relies
/// on that order.
/// </summary>
[StructLayout(LayoutKind.Auto)]
internal struct ConnectorCandidate<T0, T1, T2, T3> : IEquatable<ConnectorCandidate<T0, T1, T2, T3>>, IStructuralEquatable,
    IStructuralComparable, IComparable, IComparable<ConnectorCandidate<T0, T1, T2, T3>>, IHashable
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public T0 Item1;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public T1 Item2;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public T2 Item3;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public T3 Item4;

    /// <summary>
    /// Each default comparer is cached once per closed generic type, so Equals and GetHashCode
    /// reuse it rather than fetching it on every call.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly EqualityComparer<T0> comparer1 = EqualityComparer<T0>.Default;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly EqualityComparer<T1> comparer2 = EqualityComparer<T1>.Default;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly EqualityComparer<T2> comparer3 = EqualityComparer<T2>.Default;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly EqualityComparer<T3> comparer4 = EqualityComparer<T3>.Default;

    public ConnectorCandidate(T0 item1, T1 item2, T2 item3, T3 item4)
    {
        Item1 = item1;
        Item2 = item2;
        Item3 = item3;
        Item4 = item4;
    }

    /// <summary>
    /// Null, any other type, and a tuple with different type arguments all return false before the
    /// value is unboxed into the typed Equals.
    /// </summary>
    public override bool Equals(object obj)
    {
        return obj is ConnectorCandidate<T0, T1, T2, T3> && Equals((ConnectorCandidate<T0, T1, T2, T3>) obj);
    }

    public bool Equals(ConnectorCandidate<T0, T1, T2, T3> tuple)
    {
        return comparer1.Equals(Item1, tuple.Item1) && comparer2.Equals(Item2, tuple.Item2) &&
               comparer3.Equals(Item3, tuple.Item3) && comparer4.Equals(Item4, tuple.Item4);
    }

    /// <summary>
    /// Unlike the typed Equals, every field goes through the single comparer given. A
    /// case-insensitive string comparer, for example, would apply to all four fields.
    /// </summary>
    bool IStructuralEquatable.Equals(object other, IEqualityComparer comparer)
    {
        if (other == null || !(other is ConnectorCandidate<T0, T1, T2, T3>))
            return false;

        ConnectorCandidate<T0, T1, T2, T3> tuple = (ConnectorCandidate<T0, T1, T2, T3>) other;

        return comparer.Equals(Item1, tuple.Item1) && comparer.Equals(Item2, tuple.Item2)
               && comparer.Equals(Item3, tuple.Item3) && comparer.Equals(Item4, tuple.Item4);
    }

    /// <summary>
    /// Null sorts before this instance, so the method returns 1; a value that is not this tuple
    /// type throws ArgumentException instead of being ordered.
    /// </summary>
    int IComparable.CompareTo(object obj)
    {
        if (obj == null)
            return 1;

        if (!(obj is ConnectorCandidate<T0, T1, T2, T3>))
            throw new ArgumentException(ErrorMessages.GetMessage(), "obj");

        return CompareTo((ConnectorCandidate<T0, T1, T2, T3>) obj);
    }

    /// <summary>
    /// Comparison is lexicographic: Item2 is compared only when Item1 ties, and so on. For (1, 5,
    /// x, y) against (1, 7, x, y), Item2 decides and the result is negative.
    /// </summary>
    public int CompareTo(ConnectorCandidate<T0, T1, T2, T3> other)
    {
        int result = Comparer<T0>.Default.Compare(Item1, other.Item1);

        if (result != 0)
            return result;

        result = Comparer<T1>.Default.Compare(Item2, other.Item2);

        if (result != 0)
            return result;

        result = Comparer<T2>.Default.Compare(Item3, other.Item3);

        if (result != 0)
            return result;

        return Comparer<T3>.Default.Compare(Item4, other.Item4);
    }

    int IStructuralComparable.CompareTo(object other, IComparer comparer)
    {
        if (other == null)
            return 1;

        if (!(other is ConnectorCandidate<T0, T1, T2, T3>))
            throw new ArgumentException(ErrorMessages.GetMessage(), "other");

        ConnectorCandidate<T0, T1, T2, T3> objTuple = (ConnectorCandidate<T0, T1, T2, T3>) other;
        int result = comparer.Compare(Item1, objTuple.Item1);

        if (result != 0)
            return result;

        result = comparer.Compare(Item2, objTuple.Item2);

        if (result != 0)
            return result;

        result = comparer.Compare(Item3, objTuple.Item3);

        if (result != 0)
            return result;

        return comparer.Compare(Item4, objTuple.Item4);
    }

    /// <summary>
    /// The four field hashes are combined in field order with the same comparers that Equals uses,
    /// so tuples that are equal hash alike.
    /// </summary>
    public override int GetHashCode()
    {
        return HashCombiner.Combine2(comparer1.GetHashCode(Item1), comparer2.GetHashCode(Item2), comparer3.GetHashCode(Item3),
            comparer4.GetHashCode(Item4));
    }

    int IStructuralEquatable.GetHashCode(IEqualityComparer comparer)
    {
        return CombineHashes(comparer);
    }

    private int CombineHashes(IEqualityComparer comparer)
    {
        return HashCombiner.Combine2(comparer.GetHashCode(Item1), comparer.GetHashCode(Item2), comparer.GetHashCode(Item3),
            comparer.GetHashCode(Item4));
    }

    int IHashable.ComputeHash(IEqualityComparer comparer)
    {
        return CombineHashes(comparer);
    }

    /// <summary>
    /// A null item concatenates as empty text, so (null, 1, null, 2) prints as "(, 1, , 2)".
    /// </summary>
    public override string ToString()
    {
        return "(" + Item1 + ", " + Item2 + ", " + Item3 + ", " + Item4 + ")";
    }

    string IHashable.Label()
    {
        return "(" + Item1 + ", " + Item2 + ", " + Item3 + ", " + Item4 + ")";
    }

    int IHashable.ComputeHash()
    {
        return 4;
    }
}
