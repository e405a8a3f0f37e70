/*
 * Holds a pair of floats, x and y, that may not be negative. The constructor and both setters
 * throw ArgumentOutOfRangeException for any value below zero. Equality compares the two floats
 * exactly, with no tolerance, and the hash XORs their hashes. Zero and Origin are never assigned,
 * so both keep the default (0, 0).
 */
using System;
using System.Diagnostics;

internal struct NonNegativePair : IEquatable<NonNegativePair>
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private float x;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private float y;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly NonNegativePair Zero;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly NonNegativePair Origin;

	public NonNegativePair(float x, float y)
	{
		// The struct is cleared to its default first so that every field is assigned before the
		// setters are called on this.
		this = default(NonNegativePair);
		SetX(x);
		SetY(y);
	}

	public float GetX()
	{
		return x;
	}

	public void SetX(float value)
	{
		if (value < 0f)
		{
			throw new ArgumentOutOfRangeException();
		}
		x = value;
	}

	public float GetY()
	{
		return y;
	}

	public void SetY(float value)
	{
		if (value < 0f)
		{
			throw new ArgumentOutOfRangeException();
		}
		y = value;
	}

	public bool IsZero()
	{
		if (GetX() == 0f)
		{
			return GetY() == 0f;
		}
		return false;
	}

	public static bool operator ==(NonNegativePair left, NonNegativePair right)
	{
		return left.Equals(right);
	}

	public static bool operator !=(NonNegativePair left, NonNegativePair right)
	{
		return !left.Equals(right);
	}

	public override bool Equals(object obj)
	{
		if (obj is NonNegativePair)
		{
			return Equals((NonNegativePair)obj);
		}
		return false;
	}

	public override int GetHashCode()
	{
		return GetX().GetHashCode() ^ GetY().GetHashCode();
	}

	public override string ToString()
	{
		return string.Format(StringTable2.Lookup(-2077901650), GetX(), GetY());
	}

	/// <summary>
	/// Compares both coordinates exactly. A pair (1, 2) equals (1, 2) but not (1, 2.0001), and
	/// IsZero holds only when both coordinates are exactly 0.
	/// </summary>
	public bool Equals(NonNegativePair other)
	{
		if (GetX() == other.GetX())
		{
			return GetY() == other.GetY();
		}
		return false;
	}
}
