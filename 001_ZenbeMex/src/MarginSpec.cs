/// <summary>
/// Holds four sides, each a double with its own DimensionUnit, plus one shared DimensionMode, all
/// read and written through paired get and set methods. Sides start as NaN, units as Point and mode
/// as Absolute. Equals and GetHashCode cover all nine of these values.
/// </summary>
internal sealed class MarginSpec : CloneableNode
{
	/// <summary>
	/// NaN marks a side as unset: the Has checks test only for NaN, and setting a side to NaN
	/// unsets it again.
	/// </summary>
	private double left = double.NaN;

	private DimensionUnit leftUnit = DimensionUnit.Point;

	private DimensionMode mode = DimensionMode.Absolute;

	private double top = double.NaN;

	private DimensionUnit topUnit = DimensionUnit.Point;

	private double right = double.NaN;

	private DimensionUnit rightUnit = DimensionUnit.Point;

	private double bottom = double.NaN;

	private DimensionUnit bottomUnit = DimensionUnit.Point;

	internal MarginSpec Clone()
	{
		// MemberwiseClone copies all fields first, then aybg runs on the copy with this instance's
		// cqbd().
		MarginSpec copy = (MarginSpec)MemberwiseClone();
		copy.aybg(cqbd());
		return copy;
	}

	public override bool Equals(object obj)
	{
		if (obj == this)
		{
			return true;
		}
		if (!ObjectComparer.byjo(this, obj))
		{
			return false;
		}
		MarginSpec other = (MarginSpec)obj;
		// Sides are compared through MathUtil.adye, while units and mode must match exactly.
		return MathUtil.adye(Left(), other.Left()) && LeftUnit() == other.LeftUnit() && Mode() == other.Mode() && MathUtil.adye(Top(), other.Top()) && TopUnit() == other.TopUnit() && MathUtil.adye(Right(), other.Right()) && RightUnit() == other.RightUnit() && MathUtil.adye(Bottom(), other.Bottom()) && BottomUnit() == other.BottomUnit();
	}

	public override int GetHashCode()
	{
		return 0 ^ HashValue(Left()) ^ LeftUnit().GetHashCode() ^ Mode().GetHashCode() ^ HashValue(Top()) ^ TopUnit().GetHashCode() ^ HashValue(Right()) ^ RightUnit().GetHashCode() ^ HashValue(Bottom()) ^ BottomUnit().GetHashCode();
	}

	private static int HashValue(double value)
	{
		// Rounding to 10 decimals makes values such as 1.00000000001 and 1.0 hash alike; NaN stays
		// NaN and so hashes the same each time.
		return System.Math.Round(value, 10).GetHashCode();
	}

	internal double Left()
	{
		return left;
	}

	internal void Left(double value)
	{
		left = value;
	}

	internal DimensionUnit LeftUnit()
	{
		return leftUnit;
	}

	internal void LeftUnit(DimensionUnit value)
	{
		leftUnit = value;
	}

	internal DimensionMode Mode()
	{
		return mode;
	}

	internal void Mode(DimensionMode value)
	{
		mode = value;
	}

	internal double Top()
	{
		return top;
	}

	internal void Top(double value)
	{
		top = value;
	}

	internal DimensionUnit TopUnit()
	{
		return topUnit;
	}

	internal void TopUnit(DimensionUnit value)
	{
		topUnit = value;
	}

	internal double Right()
	{
		return right;
	}

	internal void Right(double value)
	{
		right = value;
	}

	internal DimensionUnit RightUnit()
	{
		return rightUnit;
	}

	internal void RightUnit(DimensionUnit value)
	{
		rightUnit = value;
	}

	internal double Bottom()
	{
		return bottom;
	}

	internal void Bottom(double value)
	{
		bottom = value;
	}

	internal DimensionUnit BottomUnit()
	{
		return bottomUnit;
	}

	internal void BottomUnit(DimensionUnit value)
	{
		bottomUnit = value;
	}

	internal bool IsEmpty()
	{
		// True only when all four sides are NaN; units and mode play no part.
		if (!HasRight() && !HasBottom() && !HasTop())
		{
			return !HasLeft();
		}
		return false;
	}

	internal bool HasRight()
	{
		return !double.IsNaN(right);
	}

	internal bool HasBottom()
	{
		return !double.IsNaN(bottom);
	}

	internal bool HasTop()
	{
		return !double.IsNaN(top);
	}

	internal bool HasLeft()
	{
		return !double.IsNaN(left);
	}

	internal bool IsPixelMode()
	{
		return mode == DimensionMode.Pixel;
	}
}
