/*
 * Immutable pair of unsigned integers with value equality: two pairs are equal only when both
 * components match, and ==, != and Equals(object) all go through Equals(UIntPair). The hash XORs
 * the components, so (1, 2), (2, 1) and (3, 0) all hash to 3.
 */
using System;
using System.Diagnostics;

internal readonly struct UIntPair : IEquatable<UIntPair>
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly uint first;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly uint second;

	public UIntPair(uint first, uint second)
	{
		this.first = first;
		this.second = second;
	}

	public uint First()
	{
		return first;
	}

	public uint Second()
	{
		return second;
	}

	public static bool operator ==(UIntPair x, UIntPair y)
	{
		return x.Equals(y);
	}

	public static bool operator !=(UIntPair x, UIntPair y)
	{
		return !x.Equals(y);
	}

	/// <summary>
	/// Null and boxed values of any other type return false.
	/// </summary>
	public override bool Equals(object other)
	{
		if (other is UIntPair)
		{
			UIntPair pair = (UIntPair)other;
			return Equals(pair);
		}
		return false;
	}

	public bool Equals(UIntPair other)
	{
		if (First() == other.First())
		{
			return Second() == other.Second();
		}
		return false;
	}

	public override int GetHashCode()
	{
		return (int)(First() ^ Second());
	}

	public override string ToString()
	{
		return string.Format(StringTable2.Lookup(-2077863766), First(), Second());
	}
}
