/*
 * Holds an immutable x/y pair of CSS lengths. Create rejects unitless non-zero coordinates, so
 * positions built through it carry units or are unitless zeros. Equality compares both
 * coordinates, and the object and ICssDataType overloads match only another CssPosition3.
 */
using GalnoRas.Editor.HtmlCss.Css.DataTypes;
using System;
using System.Diagnostics;

internal struct CssPosition3 : IEquatable<CssPosition3>, ICssDataType, IEquatable<ICssDataType>
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly Length xCoordinate;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly Length yCoordinate;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly CssPosition3 Zero = new CssPosition3(Length.UnitlessZero, Length.UnitlessZero);

	private CssPosition3(Length xCoordinate, Length yCoordinate)
	{
		this.xCoordinate = xCoordinate;
		this.yCoordinate = yCoordinate;
	}

	public Length GetXCoordinate()
	{
		return xCoordinate;
	}

	public Length GetYCoordinate()
	{
		return yCoordinate;
	}

	/// <summary>
	/// True only when both coordinates report IsUnitlessZero, as Zero does.
	/// </summary>
	public bool IsZero()
	{
		if (xCoordinate.IsUnitlessZero)
		{
			return yCoordinate.IsUnitlessZero;
		}
		return false;
	}

	public string SerializeDefault()
	{
		Length length = xCoordinate;
		// Writes x, then y, separated by one space.
		return length.SerializeDefault() + " " + yCoordinate.SerializeDefault();
	}

	public bool Equals(CssPosition3 other)
	{
		if (xCoordinate.Equals(other.xCoordinate))
		{
			return yCoordinate.Equals(other.yCoordinate);
		}
		return false;
	}

	public bool Equals(ICssDataType other)
	{
		if (other == null)
		{
			return false;
		}
		if (other is CssPosition3)
		{
			return Equals((CssPosition3)other);
		}
		return false;
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		if (obj is CssPosition3)
		{
			return Equals((CssPosition3)obj);
		}
		return false;
	}

	public override int GetHashCode()
	{
		Length length = xCoordinate;
		// Multiplies the x hash by 397 before XORing in y, so swapping the coordinates usually
		// changes the hash.
		int value = length.GetHashCode() * 397;
		length = yCoordinate;
		return value ^ length.GetHashCode();
	}

	public static bool operator ==(CssPosition3 left, CssPosition3 right)
	{
		return left.Equals(right);
	}

	public static bool operator !=(CssPosition3 left, CssPosition3 right)
	{
		return !left.Equals(right);
	}

	/// <summary>
	/// Public factory; the constructor is private. A coordinate such as a bare 5 with no unit
	/// throws ArgumentOutOfRangeException naming that coordinate.
	/// </summary>
	public static CssPosition3 Create(Length xCoordinate, Length yCoordinate)
	{
		if (xCoordinate.IsUnitlessNonZero)
		{
			throw new ArgumentOutOfRangeException("xCoordinate", xCoordinate, "x-coordinate cannot be a unitless non-zero value");
		}
		if (yCoordinate.IsUnitlessNonZero)
		{
			throw new ArgumentOutOfRangeException("yCoordinate", yCoordinate, "y-coordinate cannot be a unitless non-zero value");
		}
		return new CssPosition3(xCoordinate, yCoordinate);
	}
}
