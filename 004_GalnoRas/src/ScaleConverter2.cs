/*
 * Scales a SizeF by separate width and height ratios, each held as an integer numerator and
 * denominator.
 */
using System;
using System.Drawing;

internal sealed class ScaleConverter2
{
	private readonly int heightDenominator;

	private readonly int heightNumerator;

	private readonly int widthDenominator;

	private readonly int widthNumerator;

	public ScaleConverter2(int heightDenominator, int heightNumerator, int widthDenominator, int widthNumerator)
	{
		this.heightDenominator = heightDenominator;
		this.heightNumerator = heightNumerator;
		this.widthDenominator = widthDenominator;
		this.widthNumerator = widthNumerator;
	}

	public SizeF ScaleSize(SizeF a)
	{
		// Both denominators must be non-zero. The float size is multiplied before dividing, so the
		// maths stays in float: width 100 with 3/2 gives 150, and height 50 with 1/4 gives 12.5.
		if (GetHeightDenominator() == 0 || GetWidthDenominator() == 0)
		{
			throw new InvalidOperationException("Invalid scale values.");
		}
		return new SizeF(a.Width * GetWidthNumerator() / GetWidthDenominator(), a.Height * GetHeightNumerator() / GetHeightDenominator());
	}

	public int GetHeightDenominator()
	{
		return heightDenominator;
	}

	public int GetHeightNumerator()
	{
		return heightNumerator;
	}

	public int GetWidthDenominator()
	{
		return widthDenominator;
	}

	public int GetWidthNumerator()
	{
		return widthNumerator;
	}
}
