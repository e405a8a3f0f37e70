/*
 * Immutable pair of a generic value and a GroupKind2 with value equality, hashing and
 * deconstruction, so it can serve as a dictionary key or be unpacked with tuple syntax.
 */
using System;

internal readonly struct ValuePair7<T0>
{
	private readonly T0 first;

	private readonly GroupKind2 second;

	internal T0 GetFirst()
	{
		return first;
	}

	internal GroupKind2 GetSecond()
	{
		return second;
	}

	internal ValuePair7(T0 item, GroupKind2 layer)
	{
		first = item;
		second = layer;
	}

	internal void Deconstruct(out T0 item, out GroupKind2 layer)
	{
		item = GetFirst();
		layer = GetSecond();
	}

	public override bool Equals(object obj)
	{
		// object.Equals compares the first values, so two null firsts count as equal.
		if (obj is ValuePair7<T0> other && object.Equals(GetFirst(), other.GetFirst()))
		{
			return GetSecond() == other.GetSecond();
		}
		return false;
	}

	public override int GetHashCode()
	{
		// Combines the same two values that Equals compares, so equal pairs always get equal hash
		// codes.
		return HashCode.Combine(GetFirst(), GetSecond());
	}

	public static bool operator ==(ValuePair7<T0> left, ValuePair7<T0> right)
	{
		return left.Equals(right);
	}

	public static bool operator !=(ValuePair7<T0> left, ValuePair7<T0> right)
	{
		return !left.Equals(right);
	}
}
