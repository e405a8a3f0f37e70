/*
 * A six-field value tuple with equality, ordering and hashing. Plain Equals, CompareTo and
 * GetHashCode use the default comparer of each item type. The IStructuralEquatable,
 * IStructuralComparable and IHashable forms apply a caller-supplied comparer to every item.
 * Ordering is lexicographic from Item1 to Item6, and each hash is built from the same per-item
 * comparer its matching equality uses. The fields are public and writable, and because this is a
 * struct, changing a copy leaves the original unchanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;

/// <summary>
/// Auto layout lets the runtime arrange the six fields freely, so instances cannot be marshalled to
/// unmanaged code by layout.
/// </summary>
[StructLayout(LayoutKind.Auto)]
internal struct SixTuple<T0, T1, T2, T3, T4, T5> : IEquatable<SixTuple<T0, T1, T2, T3, T4, T5>>, IStructuralEquatable, IStructuralComparable, IComparable, IComparable<SixTuple<T0, T1, T2, T3, T4, T5>>, IHashable
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public T0 Item1;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public T1 Item2;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public T2 Item3;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public T3 Item4;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public T4 Item5;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public T5 Item6;

    public SixTuple(T0 item1, T1 item2, T2 item3, T3 item4, T4 item5, T5 item6)
    {
        Item1 = item1;
        Item2 = item2;
        Item3 = item3;
        Item4 = item4;
        Item5 = item5;
        Item6 = item6;
    }

    /// <summary>
    /// Each item type gets one default comparer, fetched once per closed generic type and shared by
    /// every instance for Equals and GetHashCode.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly EqualityComparer<T0> Comparer1 = EqualityComparer<T0>.Default;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly EqualityComparer<T1> Comparer2 = EqualityComparer<T1>.Default;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly EqualityComparer<T2> Comparer3 = EqualityComparer<T2>.Default;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly EqualityComparer<T3> Comparer4 = EqualityComparer<T3>.Default;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly EqualityComparer<T4> Comparer5 = EqualityComparer<T4>.Default;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly EqualityComparer<T5> Comparer6 = EqualityComparer<T5>.Default;

    public override bool Equals(object other)
    {
        // Null or a boxed value of another type gives false; a matching box is unboxed and
        // compared item by item.
        return other is SixTuple<T0, T1, T2, T3, T4, T5> && Equals((SixTuple<T0, T1, T2, T3, T4, T5>)other);
    }

    public bool Equals(SixTuple<T0, T1, T2, T3, T4, T5> other)
    {
        // Stops at the first unequal item, so the comparers for later items are not called.
        return Comparer1.Equals(Item1, other.Item1)
            && Comparer2.Equals(Item2, other.Item2)
            && Comparer3.Equals(Item3, other.Item3)
            && Comparer4.Equals(Item4, other.Item4)
            && Comparer5.Equals(Item5, other.Item5)
            && Comparer6.Equals(Item6, other.Item6);
    }

    bool IStructuralEquatable.Equals(object other, IEqualityComparer comparer)
    {
        // Unlike Equals(object), every item here goes through the supplied comparer, which must
        // not be null.
        if (other == null || !(other is SixTuple<T0, T1, T2, T3, T4, T5>))
        {
            return false;
        }

        SixTuple<T0, T1, T2, T3, T4, T5> tuple = (SixTuple<T0, T1, T2, T3, T4, T5>)other;
        return comparer.Equals(Item1, tuple.Item1)
            && comparer.Equals(Item2, tuple.Item2)
            && comparer.Equals(Item3, tuple.Item3)
            && comparer.Equals(Item4, tuple.Item4)
            && comparer.Equals(Item5, tuple.Item5)
            && comparer.Equals(Item6, tuple.Item6);
    }

    int IComparable.CompareTo(object other)
    {
        // Null sorts before any tuple, so a tuple compared with null counts as greater.
        if (other == null)
        {
            return 1;
        }

        if (!(other is SixTuple<T0, T1, T2, T3, T4, T5>))
        {
            // A non-null value of another type cannot be ordered against this tuple.
            throw new ArgumentException(ErrorMessages.GetMessage(), StringTable2.Lookup(-2077882993));
        }

        return CompareTo((SixTuple<T0, T1, T2, T3, T4, T5>)other);
    }

    public int CompareTo(SixTuple<T0, T1, T2, T3, T4, T5> other)
    {
        // The first nonzero item comparison decides the result. Comparing (1, 5, …) with (1, 7, …)
        // returns a negative value at Item2 without looking at Item3 to Item6. When all six items
        // are equal, the Item6 result, 0, is returned.
        int result = Comparer<T0>.Default.Compare(Item1, other.Item1);
        if (result != 0)
        {
            return result;
        }

        result = Comparer<T1>.Default.Compare(Item2, other.Item2);
        if (result != 0)
        {
            return result;
        }

        result = Comparer<T2>.Default.Compare(Item3, other.Item3);
        if (result != 0)
        {
            return result;
        }

        result = Comparer<T3>.Default.Compare(Item4, other.Item4);
        if (result != 0)
        {
            return result;
        }

        result = Comparer<T4>.Default.Compare(Item5, other.Item5);
        if (result != 0)
        {
            return result;
        }

        return Comparer<T5>.Default.Compare(Item6, other.Item6);
    }

    int IStructuralComparable.CompareTo(object other, IComparer comparer)
    {
        if (other == null)
        {
            return 1;
        }

        if (!(other is SixTuple<T0, T1, T2, T3, T4, T5>))
        {
            throw new ArgumentException(ErrorMessages.GetMessage(), StringTable2.Lookup(-2077883004));
        }

        SixTuple<T0, T1, T2, T3, T4, T5> tuple = (SixTuple<T0, T1, T2, T3, T4, T5>)other;
        // The same lexicographic walk as CompareTo, but every item pair goes to the supplied
        // comparer and the first nonzero result is returned.
        int result = comparer.Compare(Item1, tuple.Item1);
        if (result != 0)
        {
            return result;
        }

        result = comparer.Compare(Item2, tuple.Item2);
        if (result != 0)
        {
            return result;
        }

        result = comparer.Compare(Item3, tuple.Item3);
        if (result != 0)
        {
            return result;
        }

        result = comparer.Compare(Item4, tuple.Item4);
        if (result != 0)
        {
            return result;
        }

        result = comparer.Compare(Item5, tuple.Item5);
        if (result != 0)
        {
            return result;
        }

        return comparer.Compare(Item6, tuple.Item6);
    }

    public override int GetHashCode()
    {
        // Built from the same default comparers that Equals uses, so tuples that Equals treats as
        // equal give equal per-item hashes.
        return HashCombiner.Combine2(
            Comparer1.GetHashCode(Item1),
            Comparer2.GetHashCode(Item2),
            Comparer3.GetHashCode(Item3),
            Comparer4.GetHashCode(Item4),
            Comparer5.GetHashCode(Item5),
            Comparer6.GetHashCode(Item6));
    }

    int IStructuralEquatable.GetHashCode(IEqualityComparer comparer)
    {
        return ComputeStructuralHash(comparer);
    }

    /// <summary>
    /// Both comparer-taking hash entries share this helper, so IStructuralEquatable and IHashable
    /// give the same value for the same comparer.
    /// </summary>
    private int ComputeStructuralHash(IEqualityComparer comparer)
    {
        return HashCombiner.Combine2(
            comparer.GetHashCode(Item1),
            comparer.GetHashCode(Item2),
            comparer.GetHashCode(Item3),
            comparer.GetHashCode(Item4),
            comparer.GetHashCode(Item5),
            comparer.GetHashCode(Item6));
    }

    int IHashable.ComputeHash(IEqualityComparer comparer)
    {
        return ComputeStructuralHash(comparer);
    }

    public override string ToString()
    {
        // Items are joined by string concatenation, so a null item contributes empty text; the
        // same separator sits between every pair.
        return StringTable2.Lookup(-2076844192) + Item1 + StringTable2.Lookup(-2076844183) + Item2 + StringTable2.Lookup(-2076844183) + Item3 + StringTable2.Lookup(-2076844183) + Item4 + StringTable2.Lookup(-2076844183) + Item5 + StringTable2.Lookup(-2076844183) + Item6 + StringTable2.Lookup(-2076844136);
    }

    string IHashable.Label()
    {
        // Builds the same text as ToString without its opening piece.
        return Item1 + StringTable2.Lookup(-2076844183) + Item2 + StringTable2.Lookup(-2076844183) + Item3 + StringTable2.Lookup(-2076844183) + Item4 + StringTable2.Lookup(-2076844183) + Item5 + StringTable2.Lookup(-2076844183) + Item6 + StringTable2.Lookup(-2076844136);
    }

    int IHashable.ComputeHash()
    {
        return 6;
    }
}
