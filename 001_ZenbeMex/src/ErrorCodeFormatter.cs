/// <summary>
/// Maps error codes 20 to 25 each to its own table string, with one shared fallback for any other
/// code. FormatCode appends a table string, the code's decimal text and another table string, so
/// code 22 yields its name followed by those parts around "22".
/// </summary>
internal abstract class ErrorCodeFormatter
{
	protected ErrorCodeFormatter()
	{
	}

	public static string CodeName(short errorCode)
	{
		switch (errorCode)
		{
			case 21:
				return StringTable2.Lookup(-2077822656);
			case 23:
				return StringTable2.Lookup(-2077822596);
			case 20:
				return StringTable2.Lookup(-2077822619);
			case 22:
				return StringTable2.Lookup(-2077822580);
			case 24:
				return StringTable2.Lookup(-2077822532);
			case 25:
				return StringTable2.Lookup(-2077822548);
			default:
				return StringTable2.Lookup(-2076496570);
		}
	}

	public static string FormatCode(short errorCode)
	{
		return CodeName(errorCode) + StringTable2.Lookup(-2076844192) + errorCode.ToString() + StringTable2.Lookup(-2076844136);
	}
}
