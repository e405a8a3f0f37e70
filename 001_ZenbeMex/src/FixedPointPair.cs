/*
 * Stores two 2-D points as four 16-bit integers and turns them into Vector2 values on request by
 * scaling each component by one constant. Equality and hashing compare the raw integers, not the
 * scaled floats.
 */
using System;
using System.Diagnostics;

internal struct FixedPointPair : IEquatable<FixedPointPair>
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private short firstX;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private short firstY;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private short secondX;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private short secondY;

	internal FixedPointPair(short firstX, short firstY, short secondX, short secondY)
	{
		this.firstX = firstX;
		this.firstY = firstY;
		this.secondX = secondX;
		this.secondY = secondY;
	}

	public Vector2 GetFirstPoint()
	{
		// Each short is multiplied by 3.051851E-05f: 16384 becomes about 0.5, 32767 about 1.0 and
		// -32768 about -1.00003.
		return new Vector2(firstX * 3.051851E-05f, firstY * 3.051851E-05f);
	}

	public Vector2 GetSecondPoint()
	{
		return new Vector2(secondX * 3.051851E-05f, secondY * 3.051851E-05f);
	}

	public static bool operator ==(FixedPointPair left, FixedPointPair right)
	{
		return left.Equals(right);
	}

	public static bool operator !=(FixedPointPair left, FixedPointPair right)
	{
		return !left.Equals(right);
	}

	public override string ToString()
	{
		return string.Format(StringTable.cgza(1246032807), GetFirstPoint().X, GetFirstPoint().ekte, GetSecondPoint().X, GetSecondPoint().ekte);
	}

	public override int GetHashCode()
	{
		// Equal pairs give equal hashes because both methods use the same four fields. XOR ignores
		// field order, so (1,2,3,4) and (2,1,3,4) hash alike and only Equals tells them apart.
		return firstX.GetHashCode() ^ firstY.GetHashCode() ^ secondX.GetHashCode() ^ secondY.GetHashCode();
	}

	public override bool Equals(object obj)
	{
		return obj is FixedPointPair && Equals((FixedPointPair)obj);
	}

	public bool Equals(FixedPointPair other)
	{
		return firstX == other.firstX && firstY == other.firstY && secondX == other.secondX && secondY == other.secondY;
	}
}
