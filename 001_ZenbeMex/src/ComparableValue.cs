/*
 * Wraps one value of type T0 so it can be compared and hashed through the standard equality,
 * ordering and structural interfaces. Plain Equals and GetHashCode use
 * EqualityComparer<T0>.Default, and CompareTo uses Comparer<T0>.Default. The structural and
 * IHashable members hand Value to the comparer the caller supplies.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

internal struct ComparableValue<T0> : IEquatable<ComparableValue<T0>>, IStructuralEquatable, IStructuralComparable, IComparable, IComparable<ComparableValue<T0>>, IHashable
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly EqualityComparer<T0> ValueComparer = EqualityComparer<T0>.Default;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public T0 Value;

	public ComparableValue(T0 value)
	{
		Value = value;
	}

	public override bool Equals(object other)
	{
		return other is ComparableValue<T0> && Equals((ComparableValue<T0>)other);
	}

	public bool Equals(ComparableValue<T0> other)
	{
		return ValueComparer.Equals(Value, other.Value);
	}

	bool IStructuralEquatable.Equals(object other, IEqualityComparer comparer)
	{
		// A null or foreign object gives false rather than throwing.
		if (other == null || !(other is ComparableValue<T0>))
			return false;
		ComparableValue<T0> objOther = (ComparableValue<T0>)other;
		return comparer.Equals(Value, objOther.Value);
	}

	int IComparable.CompareTo(object other)
	{
		// A null argument sorts before this value, so the result is 1; any object that is not a
		// ComparableValue<T0> throws ArgumentException.
		if (other == null)
			return 1;
		if (!(other is ComparableValue<T0>))
			throw new ArgumentException(ErrorMessages.GetPrimaryMessage(), StringTable2.Lookup(-2077883075));
		ComparableValue<T0> objOther = (ComparableValue<T0>)other;
		return Comparer<T0>.Default.Compare(Value, objOther.Value);
	}

	public int CompareTo(ComparableValue<T0> other)
	{
		return Comparer<T0>.Default.Compare(Value, other.Value);
	}

	int IStructuralComparable.CompareTo(object other, IComparer comparer)
	{
		if (other == null)
			return 1;
		if (!(other is ComparableValue<T0>))
			throw new ArgumentException(ErrorMessages.GetPrimaryMessage(), StringTable2.Lookup(-2077883094));
		ComparableValue<T0> objOther = (ComparableValue<T0>)other;
		return comparer.Compare(Value, objOther.Value);
	}

	public override int GetHashCode()
	{
		return ValueComparer.GetHashCode(Value);
	}

	int IStructuralEquatable.GetHashCode(IEqualityComparer comparer)
	{
		return comparer.GetHashCode(Value);
	}

	int IHashable.ComputeHash(IEqualityComparer comparer)
	{
		return comparer.GetHashCode(Value);
	}

	public override string ToString()
	{
		// string.Concat turns a null Value into an empty string, leaving only the two table
		// strings.
		return string.Concat(StringTable2.Lookup(-2076844192), (Value != null) ? Value.ToString() : null, StringTable2.Lookup(-2076844136));
	}

	string IHashable.Label()
	{
		return string.Concat((Value != null) ? Value.ToString() : null, StringTable2.Lookup(-2076844136));
	}

	int IHashable.ComputeHash()
	{
		// Unlike the overload that takes a comparer, this one returns 1 whatever Value holds.
		return 1;
	}
}
