/// <summary>
/// Builds seven public MatchRule keys, each made from a pair of strings looked up in StringTable2
/// and read by NumberParser2 into BigNumber values whose first constructor argument is 1. Static
/// initializers run in textual order, so each pair of string fields must stay above the rule that
/// reads them; moving a rule higher would pass null strings to CreateRule. The first three keys
/// share one second-string lookup id, and the next three share another. The second lookup is
/// repeated for each key rather than shared through one field.
/// </summary>
internal sealed class ResourceKeys
{
    private static readonly string sPrimaryFirst = StringTable2.Lookup(-2078015308);
    private static readonly string sPrimarySecond = StringTable2.Lookup(-2076662252);
    public static readonly MatchRule PrimaryKey = CreateRule(sPrimaryFirst, sPrimarySecond);
    private static readonly string sSecondaryFirst = StringTable2.Lookup(-2078014547);
    private static readonly string sSecondarySecond = StringTable2.Lookup(-2076662252);
    public static readonly MatchRule SecondaryKey = CreateRule(sSecondaryFirst, sSecondarySecond);
    private static readonly string sTertiaryFirst = StringTable2.Lookup(-2078014170);
    private static readonly string sTertiarySecond = StringTable2.Lookup(-2076662252);
    public static readonly MatchRule TertiaryKey = CreateRule(sTertiaryFirst, sTertiarySecond);
    private static readonly string sQuaternaryFirst = StringTable2.Lookup(-2077995557);
    private static readonly string sQuaternarySecond = StringTable2.Lookup(-2078013601);
    public static readonly MatchRule QuaternaryKey = CreateRule(sQuaternaryFirst, sQuaternarySecond);
    private static readonly string sQuinaryFirst = StringTable2.Lookup(-2077995300);
    private static readonly string sQuinarySecond = StringTable2.Lookup(-2078013601);
    public static readonly MatchRule QuinaryKey = CreateRule(sQuinaryFirst, sQuinarySecond);
    private static readonly string sSenaryFirst = StringTable2.Lookup(-2077998379);
    private static readonly string sSenarySecond = StringTable2.Lookup(-2078013601);
    public static readonly MatchRule SenaryKey = CreateRule(sSenaryFirst, sSenarySecond);
    private static readonly string sSeptenaryFirst = StringTable2.Lookup(-2077984562);
    private static readonly string sSeptenarySecond = StringTable2.Lookup(-2076986034);
    public static readonly MatchRule SeptenaryKey = CreateRule(sSeptenaryFirst, sSeptenarySecond);

    private static BigNumber ParseNumber(string text)
    {
        return new BigNumber(1, NumberParser2.Parse(text));
    }

    private static MatchRule CreateRule(string first, string second)
    {
        return new MatchRule(ParseNumber(first), ParseNumber(second));
    }
}
