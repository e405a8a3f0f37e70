/*
 * Mutable integer point value type. It converts implicitly to Offset2D and explicitly to
 * PixelPoint, adds or subtracts PixelPoint offsets, and builds points from Offset2D by ceiling,
 * truncation or rounding. Equality compares both coordinates.
 */
using System;

public struct IntPoint : IEquatable<IntPoint>
{
	public static readonly IntPoint Empty = new IntPoint(0, 0);

	private int x;

	private int y;

	public IntPoint(int X, int Y)
	{
		x = X;
		y = Y;
	}

	public IntPoint(PixelPoint p)
	{
		x = p.GetX();
		y = p.GetY();
	}

	/// <summary>
	/// The low 16 bits become X and the high 16 bits become Y, each sign-extended through short.
	/// For example, 0x0002FFFF gives X = -1 and Y = 2.
	/// </summary>
	public IntPoint(int p)
	{
		x = LowWord(p);
		y = HighWord(p);
	}

	public int GetX()
	{
		return x;
	}

	public void SetX(int value)
	{
		x = value;
	}

	public int GetY()
	{
		return y;
	}

	public void SetY(int value)
	{
		y = value;
	}

	public bool IsEmpty()
	{
		if (x == 0)
		{
			return y == 0;
		}
		return false;
	}

	public static implicit operator Offset2D(IntPoint p)
	{
		return new Offset2D(p.GetX(), p.GetY());
	}

	public static explicit operator PixelPoint(IntPoint p)
	{
		return new PixelPoint(p.GetX(), p.GetY());
	}

	public static IntPoint operator +(IntPoint left, PixelPoint right)
	{
		return Add(left, right);
	}

	public static IntPoint operator -(IntPoint left, PixelPoint right)
	{
		return Subtract(left, right);
	}

	public static bool operator ==(IntPoint left, IntPoint right)
	{
		if (left.GetX() == right.GetX())
		{
			return left.GetY() == right.GetY();
		}
		return false;
	}

	public static bool operator !=(IntPoint left, IntPoint right)
	{
		return !(left == right);
	}

	public static IntPoint Add(IntPoint pt, PixelPoint sz)
	{
		return new IntPoint(pt.GetX() + sz.GetX(), pt.GetY() + sz.GetY());
	}

	public static IntPoint Subtract(IntPoint pt, PixelPoint sz)
	{
		return new IntPoint(pt.GetX() - sz.GetX(), pt.GetY() - sz.GetY());
	}

	/// <summary>
	/// Ceiling rounds toward positive infinity, so -1.7 becomes -1 and 1.2 becomes 2.
	/// </summary>
	public static IntPoint Ceiling(Offset2D value)
	{
		return new IntPoint((int)Math.Ceiling(value.GetX()), (int)Math.Ceiling(value.GetY()));
	}

	/// <summary>
	/// The cast truncates toward zero, so -1.7 becomes -1 and 1.7 becomes 1.
	/// </summary>
	public static IntPoint Truncate(Offset2D value)
	{
		return new IntPoint((int)value.GetX(), (int)value.GetY());
	}

	/// <summary>
	/// Math.Round defaults to rounding half to even, so 2.5 becomes 2 and 3.5 becomes 4.
	/// </summary>
	public static IntPoint Round(Offset2D value)
	{
		return new IntPoint((int)Math.Round(value.GetX()), (int)Math.Round(value.GetY()));
	}

	public override int GetHashCode()
	{
		// Equal points always hash equally, but swapped coordinates collide: (1,2) and (2,1) both
		// hash to 3.
		return x ^ y;
	}

	public override string ToString()
	{
		return "{X=" + x + ",Y=" + y + "}";
	}

	public override bool Equals(object obj)
	{
		if (obj is IntPoint)
		{
			return Equals((IntPoint)obj);
		}
		return false;
	}

	/// <summary>
	/// The struct is changed in place, so calling this on a copy, such as one returned from a
	/// property, leaves the original unchanged.
	/// </summary>
	public void Offset(int dx, int dy)
	{
		SetX(GetX() + dx);
		SetY(GetY() + dy);
	}

	public void Offset(IntPoint p)
	{
		Offset(p.GetX(), p.GetY());
	}

	public bool Equals(IntPoint other)
	{
		return this == other;
	}

	private static short HighWord(int value)
	{
		return (short)(value >> 16);
	}

	private static short LowWord(int value)
	{
		return (short)value;
	}
}
