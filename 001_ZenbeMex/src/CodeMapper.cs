/// <summary>
/// Classifies short codes. NormalizeCode folds codes onto a smaller set: 3, 7 and 8 go to 64; 64 to
/// 67; 65 to 68; 1, 4 to 6 and 9 to 11 go to 1; 2 to 2; anything else goes to -1. Describe and
/// DescribeWithCode give each code a text from the string table. IsKnownCode accepts exactly the
/// codes Describe names individually: 0 to 11, 26 to 28, 64 and 65.
/// </summary>
internal sealed class CodeMapper
{
	public static short NormalizeCode(short code)
	{
		switch (code)
		{
		case 3:
		case 7:
		case 8:
			return 64;
		case 64:
			return 67;
		case 65:
			return 68;
		case 1:
		case 4:
		case 5:
		case 6:
		case 9:
		case 10:
		case 11:
			return 1;
		case 2:
			return 2;
		default:
			// Codes 0 and 26 to 28 have descriptions but still map to -1 here.
			return -1;
		}
	}

	public static string Describe(short code)
	{
		switch (code)
		{
		case 1:
			return StringTable2.Lookup(-2077844834);
		case 11:
			return StringTable2.Lookup(-2077844184);
		case 2:
			return StringTable2.Lookup(-2077844844);
		case 3:
			return StringTable2.Lookup(-2077771690);
		case 7:
			return StringTable2.Lookup(-2077844740);
		case 8:
			return StringTable2.Lookup(-2077844754);
		case 9:
			return StringTable2.Lookup(-2077844198);
		case 10:
			return StringTable2.Lookup(-2077844223);
		case 26:
			return StringTable2.Lookup(-2077844137);
		case 27:
			return StringTable2.Lookup(-2077844113);
		case 28:
			return StringTable2.Lookup(-2077844089);
		case 64:
			return StringTable2.Lookup(-2077844001);
		case 65:
			return StringTable2.Lookup(-2077844025);
		case 4:
			return StringTable2.Lookup(-2077844862);
		case 5:
			return StringTable2.Lookup(-2077844824);
		case 6:
			return StringTable2.Lookup(-2077844778);
		case 0:
			return StringTable2.Lookup(-2077844882);
		default:
			return StringTable2.Lookup(-2076496570);
		}
	}

	public static string DescribeWithCode(short code)
	{
		// Result is the description, a table separator, the decimal code and a closing table
		// string.
		return Describe(code) + StringTable2.Lookup(-2076844192) + code.ToString() + StringTable2.Lookup(-2076844136);
	}

	public static bool IsKnownCode(short code)
	{
		// Unsigned casts make each range test a single comparison, and a negative code becomes a
		// huge value that fails all three. For 27, the second test gives 1, which is not above 2,
		// so 27 is known. For -1, all three bounds are exceeded, so it is rejected.
		if ((uint)code > 11u && (uint)(code - 26) > 2u && (uint)(code - 64) > 1u)
		{
			return false;
		}
		return true;
	}
}
