/*
 * Immutable pair of flags compared by value, with four shared instances covering every
 * combination.
 */
using System;
using System.Diagnostics;

internal sealed class TwoFlagValue : IEquatable<TwoFlagValue>
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly bool firstFlag;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly bool secondFlag;

	public TwoFlagValue(bool first, bool second)
	{
		firstFlag = first;
		secondFlag = second;
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly TwoFlagValue Empty = new TwoFlagValue(false, false);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly TwoFlagValue FirstOnly = new TwoFlagValue(true, false);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly TwoFlagValue SecondOnly = new TwoFlagValue(false, true);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly TwoFlagValue Both = new TwoFlagValue(true, true);

	public bool GetFirstFlag()
	{
		return firstFlag;
	}

	public bool GetSecondFlag()
	{
		return secondFlag;
	}

	public static bool operator ==(TwoFlagValue left, TwoFlagValue right)
	{
		// Two nulls are equal through ReferenceEquals; a null left with a non-null right is
		// unequal, and a non-null left defers to Equals.
		return object.ReferenceEquals(left, right) || ((object)left != null && left.Equals(right));
	}

	public static bool operator !=(TwoFlagValue left, TwoFlagValue right)
	{
		return !(left == right);
	}

	public bool Equals(TwoFlagValue other)
	{
		// Null is never equal; otherwise both flags must match.
		return (object)other != null && GetFirstFlag() == other.GetFirstFlag() && GetSecondFlag() == other.GetSecondFlag();
	}

	public override bool Equals(object obj)
	{
		return Equals(obj as TwoFlagValue);
	}

	public override int GetHashCode()
	{
		// Bool hashes are 1 or 0, so the OR gives 0 for Empty and 1 for the other three; equal
		// values still share a hash.
		return GetFirstFlag().GetHashCode() | GetSecondFlag().GetHashCode();
	}
}
