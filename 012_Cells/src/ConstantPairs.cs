/// <summary>
/// Builds seven static LookupPair values when the type is first initialized, each from two strings
/// taken from StringPool. Each string is encoded to bytes by ByteEncoder2.akki and wrapped in a
/// BigNumber2 whose first argument is 1. The three date pairs share one second string. The three
/// boolean pairs share a different second string. ExtraPair uses its own second string.
/// </summary>
internal sealed class ConstantPairs
{
	public static readonly LookupPair LeadingDatePair = CreatePair(StringPool.Lookup(-188391315), StringPool.Lookup(-188294130));

	public static readonly LookupPair DatePair = CreatePair(StringPool.Lookup(-188390550), StringPool.Lookup(-188294130));

	public static readonly LookupPair TrailingDatePair = CreatePair(StringPool.Lookup(-188390669), StringPool.Lookup(-188294130));

	public static readonly LookupPair BooleanPair = CreatePair(StringPool.Lookup(-188296340), StringPool.Lookup(-188390152));

	public static readonly LookupPair SecondBooleanPair = CreatePair(StringPool.Lookup(-188296075), StringPool.Lookup(-188390152));

	public static readonly LookupPair ThirdBooleanPair = CreatePair(StringPool.Lookup(-188405646), StringPool.Lookup(-188390152));

	public static readonly LookupPair ExtraPair = CreatePair(StringPool.Lookup(-188404101), StringPool.Lookup(-187944129));

	private static BigNumber2 CreateNumber(string text)
	{
		return new BigNumber2(1, ByteEncoder2.akki(text));
	}

	private static LookupPair CreatePair(string first, string second)
	{
		return new LookupPair(CreateNumber(first), CreateNumber(second));
	}
}
