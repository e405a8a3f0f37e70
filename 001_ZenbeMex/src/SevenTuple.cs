/*
 * A value-type tuple of seven public, writable fields with element-wise equality, hashing and
 * ordering. Typed Equals and GetHashCode share cached default equality comparers per element type,
 * so equal tuples hash alike; the structural interface methods use whatever comparer the caller
 * passes instead. Ordering is lexicographic, moving to the next field only on a tie. ToString and
 * Label join the fields' text with the same StringTable2 separator, and a null field adds no text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;

/// <summary>
/// Auto layout lets the runtime order the fields, so the struct has no fixed memory layout for
/// interop.
/// </summary>
[StructLayout(LayoutKind.Auto)]
internal struct SevenTuple<T0, T1, T2, T3, T4, T5, T6> : IEquatable<SevenTuple<T0, T1, T2, T3, T4, T5, T6>>, IStructuralEquatable, IStructuralComparable, IComparable, IComparable<SevenTuple<T0, T1, T2, T3, T4, T5, T6>>, IHashable
{
	/// <summary>
	/// Fields are public and writable; because this is a struct, changing a field of a copy leaves
	/// the original unchanged.
	/// </summary>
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

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public T6 Item7;

	public SevenTuple(T0 item1, T1 item2, T2 item3, T3 item4, T4 item5, T5 item6, T6 item7)
	{
		Item1 = item1;
		Item2 = item2;
		Item3 = item3;
		Item4 = item4;
		Item5 = item5;
		Item6 = item6;
		Item7 = item7;
	}

	/// <summary>
	/// Static, so one set exists per closed generic type and is shared by Equals and GetHashCode,
	/// keeping equality and hashing consistent.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly EqualityComparer<T0> Item1Comparer = EqualityComparer<T0>.Default;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly EqualityComparer<T1> Item2Comparer = EqualityComparer<T1>.Default;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly EqualityComparer<T2> Item3Comparer = EqualityComparer<T2>.Default;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly EqualityComparer<T3> Item4Comparer = EqualityComparer<T3>.Default;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly EqualityComparer<T4> Item5Comparer = EqualityComparer<T4>.Default;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly EqualityComparer<T5> Item6Comparer = EqualityComparer<T5>.Default;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly EqualityComparer<T6> Item7Comparer = EqualityComparer<T6>.Default;

	/// <summary>
	/// A boxed tuple with other type arguments fails the type test and compares unequal.
	/// </summary>
	public override bool Equals(object obj)
	{
		if (obj != null && obj is SevenTuple<T0, T1, T2, T3, T4, T5, T6>)
		{
			return Equals((SevenTuple<T0, T1, T2, T3, T4, T5, T6>)obj);
		}
		return false;
	}

	public bool Equals(SevenTuple<T0, T1, T2, T3, T4, T5, T6> other)
	{
		// Stops at the first unequal field; Item7 is checked only when the first six match.
		if (Item1Comparer.Equals(Item1, other.Item1) && Item2Comparer.Equals(Item2, other.Item2) && Item3Comparer.Equals(Item3, other.Item3) && Item4Comparer.Equals(Item4, other.Item4) && Item5Comparer.Equals(Item5, other.Item5) && Item6Comparer.Equals(Item6, other.Item6))
		{
			return Item7Comparer.Equals(Item7, other.Item7);
		}
		return false;
	}

	/// <summary>
	/// Uses the caller's comparer for each field, so a comparer that ignores case would make ("A",
	/// …) equal to ("a", …).
	/// </summary>
	bool IStructuralEquatable.Equals(object obj, IEqualityComparer comparer)
	{
		if (obj == null || !(obj is SevenTuple<T0, T1, T2, T3, T4, T5, T6>))
		{
			return false;
		}
		SevenTuple<T0, T1, T2, T3, T4, T5, T6> other = (SevenTuple<T0, T1, T2, T3, T4, T5, T6>)obj;
		if (comparer.Equals(Item1, other.Item1) && comparer.Equals(Item2, other.Item2) && comparer.Equals(Item3, other.Item3) && comparer.Equals(Item4, other.Item4) && comparer.Equals(Item5, other.Item5) && comparer.Equals(Item6, other.Item6))
		{
			return comparer.Equals(Item7, other.Item7);
		}
		return false;
	}

	/// <summary>
	/// A null argument sorts first, giving 1; any object that is not this tuple type throws
	/// ArgumentException.
	/// </summary>
	int IComparable.CompareTo(object obj)
	{
		if (obj == null)
		{
			return 1;
		}
		if (!(obj is SevenTuple<T0, T1, T2, T3, T4, T5, T6>))
		{
			throw new ArgumentException(ErrorMessages.GetMessage(), StringTable2.Lookup(-2077882959));
		}
		return CompareTo((SevenTuple<T0, T1, T2, T3, T4, T5, T6>)obj);
	}

	/// <summary>
	/// Returns the first nonzero field comparison: (1, 5, …) against (1, 7, …) yields the result of
	/// 5 against 7 without looking further. Comparer&lt;T&gt;.Default throws when a reached field's
	/// type cannot be compared.
	/// </summary>
	public int CompareTo(SevenTuple<T0, T1, T2, T3, T4, T5, T6> other)
	{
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
		result = Comparer<T5>.Default.Compare(Item6, other.Item6);
		if (result != 0)
		{
			return result;
		}
		return Comparer<T6>.Default.Compare(Item7, other.Item7);
	}

	/// <summary>
	/// Same field order as the typed CompareTo, but value-type fields are boxed when passed to the
	/// non-generic comparer.
	/// </summary>
	int IStructuralComparable.CompareTo(object obj, IComparer comparer)
	{
		if (obj == null)
		{
			return 1;
		}
		if (!(obj is SevenTuple<T0, T1, T2, T3, T4, T5, T6>))
		{
			throw new ArgumentException(ErrorMessages.GetMessage(), StringTable2.Lookup(-2077882962));
		}
		SevenTuple<T0, T1, T2, T3, T4, T5, T6> other = (SevenTuple<T0, T1, T2, T3, T4, T5, T6>)obj;
		int result = comparer.Compare(Item1, other.Item1);
		if (result != 0)
		{
			return result;
		}
		result = comparer.Compare(Item2, other.Item2);
		if (result != 0)
		{
			return result;
		}
		result = comparer.Compare(Item3, other.Item3);
		if (result != 0)
		{
			return result;
		}
		result = comparer.Compare(Item4, other.Item4);
		if (result != 0)
		{
			return result;
		}
		result = comparer.Compare(Item5, other.Item5);
		if (result != 0)
		{
			return result;
		}
		result = comparer.Compare(Item6, other.Item6);
		if (result != 0)
		{
			return result;
		}
		return comparer.Compare(Item7, other.Item7);
	}

	/// <summary>
	/// Each field hash comes from the same cached comparer that Equals uses, then
	/// HashCombiner.Combine2 mixes the seven values.
	/// </summary>
	public override int GetHashCode()
	{
		return HashCombiner.Combine2(Item1Comparer.GetHashCode(Item1), Item2Comparer.GetHashCode(Item2), Item3Comparer.GetHashCode(Item3), Item4Comparer.GetHashCode(Item4), Item5Comparer.GetHashCode(Item5), Item6Comparer.GetHashCode(Item6), Item7Comparer.GetHashCode(Item7));
	}

	int IStructuralEquatable.GetHashCode(IEqualityComparer comparer)
	{
		return HashWith(comparer);
	}

	/// <summary>
	/// Shared by both structural hash entry points, so IStructuralEquatable and IHashable give the
	/// same value for a given comparer.
	/// </summary>
	private int HashWith(IEqualityComparer comparer)
	{
		return HashCombiner.Combine2(comparer.GetHashCode(Item1), comparer.GetHashCode(Item2), comparer.GetHashCode(Item3), comparer.GetHashCode(Item4), comparer.GetHashCode(Item5), comparer.GetHashCode(Item6), comparer.GetHashCode(Item7));
	}

	int IHashable.ComputeHash(IEqualityComparer comparer)
	{
		return HashWith(comparer);
	}

	public override string ToString()
	{
		return StringTable2.Lookup(-2076844192) + Item1?.ToString() + StringTable2.Lookup(-2076844183) + Item2?.ToString() + StringTable2.Lookup(-2076844183) + Item3?.ToString() + StringTable2.Lookup(-2076844183) + Item4?.ToString() + StringTable2.Lookup(-2076844183) + Item5?.ToString() + StringTable2.Lookup(-2076844183) + Item6?.ToString() + StringTable2.Lookup(-2076844183) + Item7?.ToString() + StringTable2.Lookup(-2076844136);
	}

	/// <summary>
	/// Same text as ToString without the leading StringTable2 piece.
	/// </summary>
	string IHashable.Label()
	{
		return Item1?.ToString() + StringTable2.Lookup(-2076844183) + Item2?.ToString() + StringTable2.Lookup(-2076844183) + Item3?.ToString() + StringTable2.Lookup(-2076844183) + Item4?.ToString() + StringTable2.Lookup(-2076844183) + Item5?.ToString() + StringTable2.Lookup(-2076844183) + Item6?.ToString() + StringTable2.Lookup(-2076844183) + Item7?.ToString() + StringTable2.Lookup(-2076844136);
	}

	/// <summary>
	/// Returns 7 regardless of the fields, unlike the comparer overload.
	/// </summary>
	int IHashable.ComputeHash()
	{
		return 7;
	}
}
