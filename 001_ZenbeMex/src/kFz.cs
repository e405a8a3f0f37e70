/// <summary>
/// Holds a fixed set of two-item pairs, each built once when the type is first used and shared
/// afterwards.
/// </summary>
internal sealed class kFz
{
	public kFz()
	{
	}

	private static readonly string cFirst = YFP.O(-744790541);

	private static readonly string cSecond = YFP.O(-746189119);

	/// <summary>
	/// Each pair is created after its two strings because static initializers run in textual order;
	/// moving a pair above its strings would build it from nulls.
	/// </summary>
	public static readonly xFz c = CreatePair(cFirst, cSecond);

	private static readonly string bFirst = YFP.O(-744789254);

	private static readonly string bSecond = YFP.O(-746189119);

	public static readonly xFz B = CreatePair(bFirst, bSecond);

	private static readonly string oFirst = YFP.O(-744789151);

	private static readonly string oSecond = YFP.O(-746189119);

	public static readonly xFz O = CreatePair(oFirst, oSecond);

	private static readonly string eFirst = YFP.O(-744808212);

	private static readonly string eSecond = YFP.O(-744789656);

	public static readonly xFz e = CreatePair(eFirst, eSecond);

	private static readonly string mFirst = YFP.O(-744806421);

	private static readonly string mSecond = YFP.O(-744789656);

	public static readonly xFz M = CreatePair(mFirst, mSecond);

	private static readonly string iFirst = YFP.O(-744805422);

	private static readonly string iSecond = YFP.O(-744789656);

	public static readonly xFz I = CreatePair(iFirst, iSecond);

	private static readonly string xFirst = YFP.O(-744804903);

	private static readonly string xSecond = YFP.O(-745669862);

	public static readonly xFz X = CreatePair(xFirst, xSecond);

	/// <summary>
	/// Every item is built with the same first argument 1; only the text differs.
	/// </summary>
	private static TFq CreateItem(string text)
	{
		return new TFq(1, NFD.e(text));
	}

	private static xFz CreatePair(string first, string second)
	{
		return new xFz(CreateItem(first), CreateItem(second));
	}
}
