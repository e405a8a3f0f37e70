/// <summary>
/// Builds a fixed set of shared CodeSpec values once, at type initialization, from strings fetched
/// out of StringPool. Each string becomes a BigNumber2 through CreateNumber. The Create overloads
/// combine two or three such numbers, or one number with an integer size, into a CodeSpec. Several
/// public fields are aliases that point at the same CodeSpec objects as other fields.
/// </summary>
internal sealed class StyleCatalog
{
	/// <summary>
	/// Static field initializers run in textual order, so each string must be declared above the
	/// CodeSpec that uses it; moving a Create call above its strings would pass null into
	/// CreateNumber.
	/// </summary>
	private static readonly string primaryFirst = StringPool.Lookup(-188293695);

	/// <summary>
	/// The first eight specs all share this same second lookup, so they differ only in their first
	/// number.
	/// </summary>
	private static readonly string primarySecond = StringPool.Lookup(-188294130);

	public static readonly CodeSpec PrimaryStyle = Create(primaryFirst, primarySecond);

	private static readonly string secondaryFirst = StringPool.Lookup(-188294127);

	private static readonly string secondarySecond = StringPool.Lookup(-188294130);

	public static readonly CodeSpec SecondaryStyle = Create(secondaryFirst, secondarySecond);

	private static readonly string tertiaryFirst = StringPool.Lookup(-188293346);

	private static readonly string tertiarySecond = StringPool.Lookup(-188294130);

	public static readonly CodeSpec TertiaryStyle = Create(tertiaryFirst, tertiarySecond);

	private static readonly string quaternaryFirst = StringPool.Lookup(-188296857);

	private static readonly string quaternarySecond = StringPool.Lookup(-188294130);

	public static readonly CodeSpec QuaternaryStyle = Create(quaternaryFirst, quaternarySecond);

	private static readonly string quinaryFirst = StringPool.Lookup(-188296340);

	private static readonly string quinarySecond = StringPool.Lookup(-188294130);

	public static readonly CodeSpec QuinaryStyle = Create(quinaryFirst, quinarySecond);

	private static readonly string senaryFirst = StringPool.Lookup(-188296075);

	private static readonly string senarySecond = StringPool.Lookup(-188294130);

	public static readonly CodeSpec SenaryStyle = Create(senaryFirst, senarySecond);

	private static readonly string septenaryFirst = StringPool.Lookup(-188405646);

	private static readonly string septenarySecond = StringPool.Lookup(-188294130);

	public static readonly CodeSpec SeptenaryStyle = Create(septenaryFirst, septenarySecond);

	private static readonly string octonaryFirst = StringPool.Lookup(-188404101);

	private static readonly string octonarySecond = StringPool.Lookup(-188294130);

	public static readonly CodeSpec OctonaryStyle = Create(octonaryFirst, octonarySecond);

	/// <summary>
	/// DefaultStyle and AltDefaultStyle are the PrimaryStyle and SecondaryStyle objects themselves,
	/// not copies, so they must stay below those fields or they would be null.
	/// </summary>
	public static readonly CodeSpec DefaultStyle = PrimaryStyle;

	public static readonly CodeSpec AltDefaultStyle = SecondaryStyle;

	private static readonly string nonaryFirst = StringPool.Lookup(-188406208);

	private static readonly string nonarySecond = StringPool.Lookup(-188401335);

	private static readonly string nonaryThird = StringPool.Lookup(-188401578);

	/// <summary>
	/// The three-string Create builds a CodeSpec from three numbers; only NonaryStyle, DenaryStyle
	/// and UndenaryStyle use it.
	/// </summary>
	public static readonly CodeSpec NonaryStyle = Create(nonaryFirst, nonarySecond, nonaryThird);

	private static readonly string denaryFirst = StringPool.Lookup(-188401657);

	private static readonly string denarySecond = StringPool.Lookup(-188401140);

	private static readonly string denaryThird = StringPool.Lookup(-188400619);

	public static readonly CodeSpec DenaryStyle = Create(denaryFirst, denarySecond, denaryThird);

	private static readonly string undenaryFirst = StringPool.Lookup(-188400438);

	private static readonly string undenarySecond = StringPool.Lookup(-188399917);

	private static readonly string undenaryThird = StringPool.Lookup(-188403496);

	public static readonly CodeSpec UndenaryStyle = Create(undenaryFirst, undenarySecond, undenaryThird);

	/// <summary>
	/// These aliases copy DefaultStyle and AltDefaultStyle, so they end up referring to
	/// PrimaryStyle and SecondaryStyle.
	/// </summary>
	public static readonly CodeSpec DefaultStyleAlias = DefaultStyle;

	public static readonly CodeSpec AltDefaultStyleAlias = AltDefaultStyle;

	private static readonly string duodenaryValue = StringPool.Lookup(-188402847);

	/// <summary>
	/// The size-based specs pass one number plus an integer from 225 to 400 to the text-and-size
	/// overload.
	/// </summary>
	public static readonly CodeSpec DuodenaryStyle = Create(duodenaryValue, 225);

	private static readonly string tredenaryValue = StringPool.Lookup(-188402322);

	public static readonly CodeSpec TredenaryStyle = Create(tredenaryValue, 275);

	private static readonly string quattuordenaryValue = StringPool.Lookup(-188402057);

	public static readonly CodeSpec QuattuordenaryStyle = Create(quattuordenaryValue, 325);

	private static readonly string quindenaryValue = StringPool.Lookup(-188413316);

	public static readonly CodeSpec QuindenaryStyle = Create(quindenaryValue, 375);

	private static readonly string sexdenaryValue = StringPool.Lookup(-188415931);

	public static readonly CodeSpec SexdenaryStyle = Create(sexdenaryValue, 400);

	private static BigNumber2 CreateNumber(string text)
	{
		// Encodes the text to bytes through ByteEncoder2.akki and wraps them in a BigNumber2, with
		// 1 as the first constructor argument.
		return new BigNumber2(1, ByteEncoder2.akki(text));
	}

	private static CodeSpec Create(string first, string second)
	{
		return new CodeSpec(CreateNumber(first), CreateNumber(second));
	}

	private static CodeSpec Create(string first, string second, string third)
	{
		return new CodeSpec(CreateNumber(first), CreateNumber(second), CreateNumber(third));
	}

	private static CodeSpec Create(string text, int size)
	{
		// Builds the number once and passes it, together with BigNumber2.anvb, value.anwl(1) and
		// size, to the four-argument CodeSpec constructor.
		BigNumber2 value = CreateNumber(text);
		return new CodeSpec(value, BigNumber2.anvb, value.anwl(1), size);
	}
}
