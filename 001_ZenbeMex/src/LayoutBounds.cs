/*
 * Tracks minimum, preferred and maximum widths. The setters keep the minimum non-negative and pull
 * the maximum up to the preferred width; Merge widens the bounds from a cell, and Clamp caps all
 * three values.
 */
using System;
internal sealed class LayoutBounds
{
	private int minimum;

	private int maximum;

	private int preferred;

	internal LayoutBounds()
	{
	}

	internal LayoutBounds(LayoutBounds other)
	{
		Minimum(other.Minimum());
		Preferred(other.Preferred());
		Maximum(other.Maximum());
	}

	internal LayoutBounds(int minimumValue, int preferredValue, int maximumValue)
	{
		Minimum(minimumValue);
		Preferred(preferredValue);
		Maximum(maximumValue);
	}

	internal void Merge(CellWidthInfo info)
	{
		LayoutBounds margins = info.GetMargins();
		// Merging only ever grows the values. With bounds (10, 50, 60), margins (20, 40, 100) and
		// fiua() false, the result is (20, 50, 60), because the chosen width of 40 and the
		// preferred width of 50 both stay under 60.
		Minimum(System.Math.Max(Minimum(), margins.Minimum()));
		Preferred(System.Math.Max(Preferred(), margins.Preferred()));
		int width = info.GetPreferredWidth().fiua() ? margins.Maximum() : margins.Preferred();
		Maximum(System.Math.Max(Maximum(), width));
		Maximum(System.Math.Max(Maximum(), Preferred()));
	}

	internal int Minimum()
	{
		return minimum;
	}

	internal void Minimum(int value)
	{
		if (value < 0)
		{
			throw new System.ArgumentOutOfRangeException(StringTable2.Lookup(-2076689594));
		}
		minimum = value;
	}

	internal int Preferred()
	{
		return preferred;
	}

	internal void Preferred(int value)
	{
		preferred = value;
		// Raising the preferred width above the maximum lifts the maximum with it, but lowering
		// the preferred width leaves the maximum unchanged.
		if (Maximum() < Preferred())
		{
			Maximum(Preferred());
		}
	}

	internal int Maximum()
	{
		return maximum;
	}

	internal void Maximum(int value)
	{
		maximum = value;
	}

	internal void Clamp()
	{
		// The preferred width is capped before the maximum, so the final maximum also ends at or
		// below 31680.
		Minimum(System.Math.Min(Minimum(), 31680));
		Preferred(System.Math.Min(Preferred(), 31680));
		Maximum(System.Math.Min(Maximum(), 31680));
	}
}
