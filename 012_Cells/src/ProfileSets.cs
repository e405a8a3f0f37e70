/// <summary>
/// Holds three shared, read-only CurveParameters sets built once when the type initializes; each
/// comes from three big numbers parsed in base 16 from pooled strings, with true passed as the
/// fourth argument.
/// </summary>
internal sealed class ProfileSets
{
	public static readonly CurveParameters ProfileA = new CurveParameters(new BigNumber2(StringPool.Lookup(-188407841), 16), new BigNumber2(StringPool.Lookup(-188408156), 16), new BigNumber2(StringPool.Lookup(-188408171), 16), true);

	public static readonly CurveParameters ProfileB = new CurveParameters(new BigNumber2(StringPool.Lookup(-188411502), 16), new BigNumber2(StringPool.Lookup(-188410981), 16), new BigNumber2(StringPool.Lookup(-188411304), 16), true);

	public static readonly CurveParameters ProfileC = new CurveParameters(new BigNumber2(StringPool.Lookup(-188410847), 16), new BigNumber2(StringPool.Lookup(-188389074), 16), new BigNumber2(StringPool.Lookup(-188388873), 16), true);
}
