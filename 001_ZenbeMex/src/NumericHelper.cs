/// <summary>
/// Integer helpers. OffsetByFlag adds 251658240 when flag is true and subtracts it otherwise.
/// ScaleWithOffset multiplies by 1024 before applying the same offset. ClampToInt saturates a long
/// to the int range.
/// </summary>
internal static class NumericHelper
{
	internal static int OffsetByFlag(int value, bool flag)
	{
		return value - (flag ? -251658240 : 251658240);
	}

	internal static int ScaleWithOffset(int value, bool flag)
	{
		return value * 1024 + (flag ? -251658240 : 251658240);
	}

	internal static int ClampToInt(long value)
	{
		if (value >= -2147483648L)
		{
			if (value <= 2147483647L)
			{
				return (int)value;
			}
			return int.MaxValue;
		}
		else
		{
			return int.MinValue;
		}
	}
}
