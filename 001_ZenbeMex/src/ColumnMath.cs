/// <summary>
/// Shrinks a width by two with a floor of two: 10 gives 8, 3 gives 2; a rounded variant follows.
/// </summary>
internal sealed class ColumnMath
{
	internal static float ComputeInnerWidth(float width)
	{
		float num = width - 2f;
		if (num < 2f)
		{
			num = 2f;
		}
		return num;
	}

	internal static int ComputeInnerWidthRounded(float width)
	{
		return MathUtil.RoundToInt(ComputeInnerWidth(width));
	}
}
