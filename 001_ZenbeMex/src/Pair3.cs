/*
 * Holds two values as a mutable value-type pair with equality, ordering and hashing. The typed
 * Equals and GetHashCode use default equality comparers cached per closed generic type. The
 * structural and IHashable members use the comparer the caller passes. Ordering is lexicographic:
 * First decides, and Second only breaks ties. ToString and Label build text from looked-up strings
 * placed around the two values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
/// <summary>
/// Auto layout lets the runtime choose the field order and packing.
/// </summary>
[StructLayout(LayoutKind.Auto)]
internal struct Pair3<T0, T1> : IEquatable<Pair3<T0, T1>>, IStructuralEquatable, IStructuralComparable, IComparable, IComparable<Pair3<T0, T1>>, IHashable {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public T0 First;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public T1 Second;
    public Pair3(T0 first, T1 second) {
        First = first;
        Second = second;
    }
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly EqualityComparer<T0> FirstComparer = EqualityComparer<T0>.Default;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly EqualityComparer<T1> SecondComparer = EqualityComparer<T1>.Default;
    public override bool Equals(object obj) {
        // A boxed pair with the same type arguments is compared field by field; any other object,
        // including null, gives false.
        return obj is Pair3<T0, T1> && Equals((Pair3<T0, T1>)obj);
    }
    public bool Equals(Pair3<T0, T1> other) {
        return Pair3<T0, T1>.FirstComparer.Equals(First, other.First) && Pair3<T0, T1>.SecondComparer.Equals(Second, other.Second);
    }
    bool IStructuralEquatable.Equals(object other, IEqualityComparer comparer) {
        if (other == null || !(other is Pair3<T0, T1>)) {
            return false;
        }
        Pair3<T0, T1> pair = (Pair3<T0, T1>)other;
        return comparer.Equals((object)First, (object)pair.First) && comparer.Equals((object)Second, (object)pair.Second);
    }
    /// <summary>
    /// A null argument ranks this pair as greater, and an object of another type throws
    /// ArgumentException.
    /// </summary>
    int IComparable.CompareTo(object obj) {
        if (obj == null) {
            return 1;
        }
        if (!(obj is Pair3<T0, T1>)) {
            throw new ArgumentException(ErrorMessages.GetMessage(), StringTable2.Lookup(-2077883097));
        }
        return CompareTo((Pair3<T0, T1>)obj);
    }
    /// <summary>
    /// Example: (1, 9) sorts before (2, 0) because First differs, while (1, 3) against (1, 5) is
    /// settled by Second.
    /// </summary>
    public int CompareTo(Pair3<T0, T1> other) {
        int result = Comparer<T0>.Default.Compare(First, other.First);
        if (result != 0) {
            return result;
        }
        return Comparer<T1>.Default.Compare(Second, other.Second);
    }
    int IStructuralComparable.CompareTo(object other, IComparer comparer) {
        if (other == null) {
            return 1;
        }
        if (!(other is Pair3<T0, T1>)) {
            throw new ArgumentException(ErrorMessages.GetMessage(), StringTable2.Lookup(-2077883044));
        }
        Pair3<T0, T1> pair = (Pair3<T0, T1>)other;
        int result = comparer.Compare((object)First, (object)pair.First);
        if (result != 0) {
            return result;
        }
        return comparer.Compare((object)Second, (object)pair.Second);
    }
    public override int GetHashCode() {
        // Uses the same comparers as Equals, so pairs that are equal get equal hashes.
        return HashCombiner.Combine2(Pair3<T0, T1>.FirstComparer.GetHashCode(First), Pair3<T0, T1>.SecondComparer.GetHashCode(Second));
    }
    int IStructuralEquatable.GetHashCode(IEqualityComparer comparer) {
        return HashWith(comparer);
    }
    /// <summary>
    /// The structural hash and the IHashable hash both call this, so they combine the comparer's
    /// hashes the same way.
    /// </summary>
    private int HashWith(IEqualityComparer comparer) {
        return HashCombiner.Combine2(comparer.GetHashCode((object)First), comparer.GetHashCode((object)Second));
    }
    int IHashable.ComputeHash(IEqualityComparer comparer) {
        return HashWith(comparer);
    }
    public override string ToString() {
        return StringTable2.Lookup(-2076844192) + First + StringTable2.Lookup(-2076844183) + Second + StringTable2.Lookup(-2076844136);
    }
    string IHashable.Label() {
        // Gives the same text as ToString without the leading looked-up string.
        return First + StringTable2.Lookup(-2076844183) + Second + StringTable2.Lookup(-2076844136);
    }
    /// <summary>
    /// Returns the constant 2 whatever the field values are.
    /// </summary>
    int IHashable.ComputeHash() {
        return 2;
    }
}
