/// <summary>
/// Integer ceiling helpers: CeilDivide and CeilDivideCopy both compute (value + divisor - 1) /
/// divisor, so 10 and 4 give 3. The rounding methods multiply that back up, giving 12, and
/// CeilProduct multiplies the width and height counts.
/// </summary>
internal static class CeilingMath
{
	public static int CeilDivide(long value, long divisor)
	{
		return (int)((value + divisor - 1)/divisor);
	}

	public static int CeilDivideCopy(long value, long divisor)
	{
		return (int)((value + divisor - 1)/divisor);
	}

	public static int RoundUpToMultiple(long value, long multiple)
	{
		return (int)(CeilDivide(value, multiple) * multiple);
	}

	public static int RoundUpAligned(long value, long multiple)
	{
		return (int)(CeilDivideCopy(value, multiple) * multiple);
	}

	public static int CeilProduct(long width, long height, long cellWidth, long cellHeight)
	{
		return CeilDivide(width, cellWidth) * CeilDivideCopy(height, cellHeight);
	}
}
