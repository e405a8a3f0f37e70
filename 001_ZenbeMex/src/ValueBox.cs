/*
 * Wraps one value in a struct whose equality, hashing, ordering and text all defer to that value.
 * The plain versions use the default comparers for T, while the structural versions use the
 * comparer passed in.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

internal struct ValueBox<T> : IEquatable<ValueBox<T>>, IStructuralEquatable, IStructuralComparable, IComparable, IComparable<ValueBox<T>>, IKeyed
{
	/// <summary>
	/// Cached once per closed type T, so Equals and GetHashCode use the same comparer.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly EqualityComparer<T> comparer = EqualityComparer<T>.Default;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public T Item1;

	public ValueBox(T item1)
	{
		Item1 = item1;
	}

	public override bool Equals(object obj)
	{
		if (obj is ValueBox<T>)
		{
			return Equals((ValueBox<T>)obj);
		}
		return false;
	}

	public bool Equals(ValueBox<T> other)
	{
		return comparer.Equals(Item1, other.Item1);
	}

	bool IStructuralEquatable.Equals(object obj, IEqualityComparer equalityComparer)
	{
		if (obj == null || !(obj is ValueBox<T>))
		{
			return false;
		}
		ValueBox<T> other = (ValueBox<T>)obj;
		return equalityComparer.Equals(Item1, other.Item1);
	}

	int IComparable.CompareTo(object obj)
	{
		// Any box compares greater than null, so CompareTo returns 1 for null. An object of
		// another type throws ArgumentException instead.
		if (obj == null)
		{
			return 1;
		}
		if (!(obj is ValueBox<T>))
		{
			throw new ArgumentException(ErrorMessages.WrongObjectType(), StringTable.GetString(1246175082));
		}
		ValueBox<T> other = (ValueBox<T>)obj;
		return Comparer<T>.Default.Compare(Item1, other.Item1);
	}

	public int CompareTo(ValueBox<T> other)
	{
		return Comparer<T>.Default.Compare(Item1, other.Item1);
	}

	int IStructuralComparable.CompareTo(object obj, IComparer itemComparer)
	{
		if (obj == null)
		{
			return 1;
		}
		if (!(obj is ValueBox<T>))
		{
			throw new ArgumentException(ErrorMessages.WrongObjectType(), StringTable.GetString(1246175079));
		}
		ValueBox<T> other = (ValueBox<T>)obj;
		return itemComparer.Compare(Item1, other.Item1);
	}

	public override int GetHashCode()
	{
		return comparer.GetHashCode(Item1);
	}

	int IStructuralEquatable.GetHashCode(IEqualityComparer equalityComparer)
	{
		return equalityComparer.GetHashCode(Item1);
	}

	int IKeyed.ComputeHash(IEqualityComparer equalityComparer)
	{
		return equalityComparer.GetHashCode(Item1);
	}

	public override string ToString()
	{
		// A null Item1 yields null through ?., and string.Concat treats that as empty, so only the
		// two table strings remain.
		return string.Concat(StringTable.GetString(1247083904), Item1?.ToString(), StringTable.GetString(1247083896));
	}

	string IKeyed.GetKeyText()
	{
		return string.Concat(Item1?.ToString(), StringTable.GetString(1247083896));
	}

	/// <summary>
	/// Returns 1 for every box, whatever Item1 holds.
	/// </summary>
	int IKeyed.ComputeHashDefault()
	{
		return 1;
	}
}
