/*
 * Float size checks that allow a margin of 0.01 above a limit, so a width of 10.005 fits within
 * 10. There are also helpers that turn an infinite AnchorPoint value into 0.
 */
using System.Drawing;

internal static class SizeHelpers
{
	public static bool IsWithinTolerance(float value, float limit)
	{
		return value <= limit + 0.01f;
	}

	public static bool FitsWithin(SizeF size, SizeF limit)
	{
		if (IsWithinTolerance(size.Width, limit.Width))
		{
			return IsWithinTolerance(size.Height, limit.Height);
		}
		return false;
	}

	public static float GetFiniteValue(AnchorPoint point)
	{
		if (float.IsInfinity(point.GetValue()))
		{
			return 0f;
		}
		return point.GetValue();
	}

	/// <summary>
	/// Infinity, zero, negative values and NaN all give 0, because the check !(value &gt; 0) is
	/// true for each of them.
	/// </summary>
	public static float GetPositiveValue(AnchorPoint point)
	{
		if (float.IsInfinity(point.GetValue()))
		{
			return 0f;
		}
		if (!(point.GetValue() > 0f))
		{
			return 0f;
		}
		return point.GetValue();
	}
}
