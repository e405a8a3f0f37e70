/*
 * Mutable two-float point value with component-wise addition and subtraction, scaling by a float
 * in either operand order, and conversions to Offset2D and PixelPoint. Equality compares both
 * coordinates exactly with float ==. Equals, the operators and IEquatable all reduce to that test.
 */
using System;

public struct FloatPoint : IEquatable<FloatPoint>
{
	/// <summary>
	/// Left at its default value, so Empty is (0, 0) and IsZero returns true for it.
	/// </summary>
	public static readonly FloatPoint Empty;

	private float x;

	private float y;

	public FloatPoint(float x, float y)
	{
		this.x = x;
		this.y = y;
	}

	public FloatPoint(Offset2D offset)
	{
		x = offset.GetX();
		y = offset.GetY();
	}

	public FloatPoint(FloatPoint other)
	{
		x = other.x;
		y = other.y;
	}

	/// <summary>
	/// The comparison is exact: -0f counts as zero, but a tiny nonzero value such as 1e-30f does
	/// not.
	/// </summary>
	public bool IsZero()
	{
		if (x != 0f)
		{
			return false;
		}
		return y == 0f;
	}

	public float GetX()
	{
		return x;
	}

	/// <summary>
	/// Because this is a struct, calling SetX on a copy, such as a list element read through the
	/// indexer, leaves the stored point unchanged.
	/// </summary>
	public void SetX(float value)
	{
		x = value;
	}

	public float GetY()
	{
		return y;
	}

	public void SetY(float value)
	{
		y = value;
	}

	/// <summary>
	/// A NaN coordinate makes a point unequal to itself, since NaN == NaN is false.
	/// </summary>
	public static bool operator ==(FloatPoint a, FloatPoint b)
	{
		if (a.GetX() == b.GetX())
		{
			return a.GetY() == b.GetY();
		}
		return false;
	}

	public static bool operator !=(FloatPoint a, FloatPoint b)
	{
		return !(a == b);
	}

	public static FloatPoint Add(FloatPoint a, FloatPoint b)
	{
		return new FloatPoint(a.GetX() + b.GetX(), a.GetY() + b.GetY());
	}

	public static FloatPoint Subtract(FloatPoint a, FloatPoint b)
	{
		return new FloatPoint(a.GetX() - b.GetX(), a.GetY() - b.GetY());
	}

	public static FloatPoint operator +(FloatPoint a, FloatPoint b)
	{
		return Add(a, b);
	}

	public static FloatPoint operator -(FloatPoint a, FloatPoint b)
	{
		return Subtract(a, b);
	}

	public static FloatPoint operator *(float factor, FloatPoint point)
	{
		return Multiply(point, factor);
	}

	public static FloatPoint operator *(FloatPoint point, float factor)
	{
		return Multiply(point, factor);
	}

	/// <summary>
	/// Float division never throws: dividing (1, -1) by 0 gives (+Infinity, -Infinity), and
	/// dividing 0 by 0 gives NaN.
	/// </summary>
	public static FloatPoint operator /(FloatPoint point, float divisor)
	{
		return new FloatPoint(point.x / divisor, point.y / divisor);
	}

	public static explicit operator Offset2D(FloatPoint point)
	{
		return new Offset2D(point.GetX(), point.GetY());
	}

	/// <summary>
	/// Combines the coordinate hashes as 31 * hash(x) + hash(y), so swapping x and y usually
	/// changes the hash.
	/// </summary>
	public override int GetHashCode()
	{
		return 31 * x.GetHashCode() + y.GetHashCode();
	}

	public override string ToString()
	{
		return string.Concat(new string[5]
		{
			ResourceStrings2.GetString(-923411087),
			GetX().ToString(),
			ResourceStrings2.GetString(-923411133),
			GetY().ToString(),
			ResourceStrings2.GetString(-923316977)
		});
	}

	public override bool Equals(object obj)
	{
		if (!(obj is FloatPoint))
		{
			return false;
		}
		FloatPoint other = (FloatPoint)obj;
		if (other.GetX() == GetX())
		{
			if (other.GetY() == GetY())
			{
				return other.GetType().Equals(GetType());
			}
			return false;
		}
		return false;
	}

	public PixelPoint ToConvertedPoint()
	{
		return PixelPoint.FromFloatPointTruncate(this);
	}

	public Offset2D ToPointF()
	{
		return new Offset2D(GetX(), GetY());
	}

	public bool Equals(FloatPoint other)
	{
		return this == other;
	}

	private static FloatPoint Multiply(FloatPoint point, float factor)
	{
		return new FloatPoint(point.x * factor, point.y * factor);
	}
}
