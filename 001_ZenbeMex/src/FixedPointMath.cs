/// <summary>
/// Integer offset helpers in which mx flips the sign of the 251658240 shift; for example,
/// ScaleOffset(1, false) = 1024 + 251658240 = 251659264. ClampToInt saturates a long to the int
/// range.
/// </summary>
internal static class FixedPointMath
{
	internal static int AdjustOffset(int val, bool mx)
	{
		return val - (mx ? -251658240 : 251658240);
	}

	internal static int ScaleOffset(int val, bool mx)
	{
		return val * 1024 + (mx ? -251658240 : 251658240);
	}

	internal static int ClampToInt(long val)
	{
		if (val < -2147483648L)
		{
			return int.MinValue;
		}
		if (val > 2147483647L)
		{
			return int.MaxValue;
		}
		return (int)val;
	}
}
