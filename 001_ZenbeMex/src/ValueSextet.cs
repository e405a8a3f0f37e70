/*
 * Groups six values into one struct whose equality, ordering and hashing all go element by element
 * from First to Sixth. Default equality and hashing use per-type EqualityComparer instances cached
 * in static fields, so Equals and GetHashCode agree for every element type, while ordering uses
 * Comparer<T>.Default. The structural interface overloads route every element through a
 * caller-supplied comparer instead. ToString and the ITupleShape members build text from
 * StringTable separators, with ToStringTail leaving off the leading piece.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;

/// <summary>
/// A value type holding six items that compares, equates and hashes them in order.
/// </summary>
[StructLayout(LayoutKind.Auto)]
internal struct ValueSextet<T0, T1, T2, T3, T4, T5> : IEquatable<ValueSextet<T0, T1, T2, T3, T4, T5>>, IStructuralEquatable, IStructuralComparable, IComparable, IComparable<ValueSextet<T0, T1, T2, T3, T4, T5>>, ITupleShape
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public T0 First;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public T1 Second;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public T2 Third;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public T3 Fourth;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public T4 Fifth;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public T5 Sixth;

    public ValueSextet(T0 first, T1 second, T2 third, T3 fourth, T4 fifth, T5 sixth)
    {
        First = first;
        Second = second;
        Third = third;
        Fourth = fourth;
        Fifth = fifth;
        Sixth = sixth;
    }

    /// <summary>
    /// Cached once per closed generic type so each Equals and GetHashCode call avoids looking up
    /// the default comparer again.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly EqualityComparer<T0> FirstComparer = EqualityComparer<T0>.Default;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly EqualityComparer<T1> SecondComparer = EqualityComparer<T1>.Default;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly EqualityComparer<T2> ThirdComparer = EqualityComparer<T2>.Default;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly EqualityComparer<T3> FourthComparer = EqualityComparer<T3>.Default;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly EqualityComparer<T4> FifthComparer = EqualityComparer<T4>.Default;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly EqualityComparer<T5> SixthComparer = EqualityComparer<T5>.Default;

    public override bool Equals(object obj)
    {
        // A boxed sextet of a different type-argument list fails the type test and is unequal, not
        // an error.
        return obj is ValueSextet<T0, T1, T2, T3, T4, T5> && Equals((ValueSextet<T0, T1, T2, T3, T4, T5>)obj);
    }

    public bool Equals(ValueSextet<T0, T1, T2, T3, T4, T5> other)
    {
        // Short-circuits at the first unequal element, so later elements are not compared.
        return FirstComparer.Equals(First, other.First)
            && SecondComparer.Equals(Second, other.Second)
            && ThirdComparer.Equals(Third, other.Third)
            && FourthComparer.Equals(Fourth, other.Fourth)
            && FifthComparer.Equals(Fifth, other.Fifth)
            && SixthComparer.Equals(Sixth, other.Sixth);
    }

    bool IStructuralEquatable.Equals(object other, IEqualityComparer comparer)
    {
        if (other == null || !(other is ValueSextet<T0, T1, T2, T3, T4, T5>))
        {
            return false;
        }
        ValueSextet<T0, T1, T2, T3, T4, T5> sextet = (ValueSextet<T0, T1, T2, T3, T4, T5>)other;
        // Uses the single supplied comparer for all six elements, whatever their types.
        return comparer.Equals(First, sextet.First)
            && comparer.Equals(Second, sextet.Second)
            && comparer.Equals(Third, sextet.Third)
            && comparer.Equals(Fourth, sextet.Fourth)
            && comparer.Equals(Fifth, sextet.Fifth)
            && comparer.Equals(Sixth, sextet.Sixth);
    }

    int IComparable.CompareTo(object other)
    {
        if (other == null)
        {
            // Any sextet sorts after null.
            return 1;
        }
        // A non-null object of another type cannot be ordered and raises ArgumentException.
        if (!(other is ValueSextet<T0, T1, T2, T3, T4, T5>))
        {
            throw new ArgumentException(ResourceText.GetPrimaryMessage(), StringTable.Get(1246174980));
        }
        return CompareTo((ValueSextet<T0, T1, T2, T3, T4, T5>)other);
    }

    public int CompareTo(ValueSextet<T0, T1, T2, T3, T4, T5> other)
    {
        // Lexicographic order: the first element that differs decides, e.g. (1, 2, ...) against
        // (1, 3, ...) returns the negative result from comparing Second, and Third onwards are
        // never examined.
        int result = Comparer<T0>.Default.Compare(First, other.First);
        if (result != 0)
        {
            return result;
        }
        result = Comparer<T1>.Default.Compare(Second, other.Second);
        if (result != 0)
        {
            return result;
        }
        result = Comparer<T2>.Default.Compare(Third, other.Third);
        if (result != 0)
        {
            return result;
        }
        result = Comparer<T3>.Default.Compare(Fourth, other.Fourth);
        if (result != 0)
        {
            return result;
        }
        result = Comparer<T4>.Default.Compare(Fifth, other.Fifth);
        if (result != 0)
        {
            return result;
        }
        // Reached only when the first five elements compare equal, so the Sixth comparison is the
        // final result.
        return Comparer<T5>.Default.Compare(Sixth, other.Sixth);
    }

    int IStructuralComparable.CompareTo(object other, IComparer comparer)
    {
        if (other == null)
        {
            return 1;
        }
        if (!(other is ValueSextet<T0, T1, T2, T3, T4, T5>))
        {
            throw new ArgumentException(ResourceText.GetPrimaryMessage(), StringTable.Get(1246174961));
        }
        ValueSextet<T0, T1, T2, T3, T4, T5> sextet = (ValueSextet<T0, T1, T2, T3, T4, T5>)other;
        // Same lexicographic order as CompareTo, but each element goes through the caller's
        // comparer.
        int result = comparer.Compare(First, sextet.First);
        if (result != 0)
        {
            return result;
        }
        result = comparer.Compare(Second, sextet.Second);
        if (result != 0)
        {
            return result;
        }
        result = comparer.Compare(Third, sextet.Third);
        if (result != 0)
        {
            return result;
        }
        result = comparer.Compare(Fourth, sextet.Fourth);
        if (result != 0)
        {
            return result;
        }
        result = comparer.Compare(Fifth, sextet.Fifth);
        if (result != 0)
        {
            return result;
        }
        return comparer.Compare(Sixth, sextet.Sixth);
    }

    public override int GetHashCode()
    {
        // Hashes through the same cached comparers as Equals, so sextets that compare equal always
        // produce equal hash codes.
        return HashCombiner.Combine(
            FirstComparer.GetHashCode(First),
            SecondComparer.GetHashCode(Second),
            ThirdComparer.GetHashCode(Third),
            FourthComparer.GetHashCode(Fourth),
            FifthComparer.GetHashCode(Fifth),
            SixthComparer.GetHashCode(Sixth));
    }

    int IStructuralEquatable.GetHashCode(IEqualityComparer comparer)
    {
        return ComputeHashCode(comparer);
    }

    /// <summary>
    /// Shared by both structural hash entry points so they stay identical.
    /// </summary>
    private int ComputeHashCode(IEqualityComparer comparer)
    {
        return HashCombiner.Combine(
            comparer.GetHashCode(First),
            comparer.GetHashCode(Second),
            comparer.GetHashCode(Third),
            comparer.GetHashCode(Fourth),
            comparer.GetHashCode(Fifth),
            comparer.GetHashCode(Sixth));
    }

    int ITupleShape.GetStructuralHashCode(IEqualityComparer comparer)
    {
        return ComputeHashCode(comparer);
    }

    public override string ToString()
    {
        // Null elements contribute null pieces, which string.Concat treats as empty strings, so
        // null fields print as nothing between separators.
        return string.Concat(new string[]
        {
            StringTable.Get(1247083904),
            First == null ? null : First.ToString(),
            StringTable.Get(1247083913),
            Second == null ? null : Second.ToString(),
            StringTable.Get(1247083913),
            Third == null ? null : Third.ToString(),
            StringTable.Get(1247083913),
            Fourth == null ? null : Fourth.ToString(),
            StringTable.Get(1247083913),
            Fifth == null ? null : Fifth.ToString(),
            StringTable.Get(1247083913),
            Sixth == null ? null : Sixth.ToString(),
            StringTable.Get(1247083896)
        });
    }

    string ITupleShape.ToStringTail()
    {
        // Same element text as ToString but without the leading table piece, ending with the same
        // closing piece.
        return string.Concat(new string[]
        {
            First == null ? null : First.ToString(),
            StringTable.Get(1247083913),
            Second == null ? null : Second.ToString(),
            StringTable.Get(1247083913),
            Third == null ? null : Third.ToString(),
            StringTable.Get(1247083913),
            Fourth == null ? null : Fourth.ToString(),
            StringTable.Get(1247083913),
            Fifth == null ? null : Fifth.ToString(),
            StringTable.Get(1247083913),
            Sixth == null ? null : Sixth.ToString(),
            StringTable.Get(1247083896)
        });
    }

    int ITupleShape.GetElementCount()
    {
        // Matches the six fields First through Sixth.
        return 6;
    }
}
