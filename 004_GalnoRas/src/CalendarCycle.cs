/// <summary>
/// Formats numbers as characters from two fixed tables, one used for 1 to 10 and one for 1 to 12,
/// falling back to the invariant number text outside those ranges.
/// </summary>
internal static class CalendarCycle
{
	private static readonly char[] stems;

	private static readonly char[] branches;

	internal static string GetStem(long value)
	{
		bool flag = value > 0L;
		if (flag)
		{
			bool flag2 = value < 11L;
			if (flag2)
			{
				return stems[(int)value - 1].ToString();
			}
		}
		return NumberFormatter.ToStringInvariant(value);
	}

	internal static string GetBranch(long value)
	{
		bool flag = value > 0L;
		if (flag)
		{
			bool flag2 = value < 13L;
			if (flag2)
			{
				return branches[(int)value - 1].ToString();
			}
		}
		return NumberFormatter.ToStringInvariant(value);
	}

	internal static string GetStemBranch(long value)
	{
		if (value < 1L)
		{
			return NumberFormatter.ToStringInvariant(value);
		}
		// Folds the value into 1..60, then takes stem and branch positions from it; 60 gives stem
		// 10 and branch 12, while 61 gives stem 1 and branch 1.
		int num = (int)(value % 60L);
		if (num == 0)
		{
			num = 60;
		}
		int num2 = num % 10;
		if (num2 == 0)
		{
			num2 = 10;
		}
		int num3 = num % 12;
		if (num3 == 0)
		{
			num3 = 12;
		}
		return string.Format("{0}{1}", stems[num2 - 1], branches[num3 - 1]);
	}
}
