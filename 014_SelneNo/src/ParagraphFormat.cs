/// <summary>
/// Holds paragraph alignment, indent, spacing, hyphenation and line-composition settings as plain
/// mutable fields, with no range checks on any setter. Two spacing caches sit beside the properties
/// behind Get/Set methods. Copying and equality are not done here but through TextStyleUtilities,
/// which receives this instance and the other format.
/// </summary>
[Tag]
internal sealed class ParagraphFormat: IParagraphFormat
{
	private int justification;

	/// <summary>
	/// Stored as a raw int, so any value, negative included, is accepted.
	/// </summary>
	public int Justification { get => justification;
 set => justification = value; }

	private double firstLineIndent;

	public double FirstLineIndent { get => firstLineIndent;
 set => firstLineIndent = value; }

	private double startIndent;

	public double StartIndent { get => startIndent;
 set => startIndent = value; }

	private double endIndent;

	public double EndIndent { get => endIndent;
 set => endIndent = value; }

	private double spaceBefore;

	public double SpaceBefore { get => spaceBefore;
 set => spaceBefore = value; }

	private double spaceAfter;

	public double SpaceAfter { get => spaceAfter;
 set => spaceAfter = value; }

	private bool autoHyphenate;

	public bool AutoHyphenate { get => autoHyphenate;
 set => autoHyphenate = value; }

	private int hyphenatedWordSize;

	/// <summary>
	/// Hyphenation counts are unchecked ints; zero or negative values pass through as given.
	/// </summary>
	public int HyphenatedWordSize { get => hyphenatedWordSize;
 set => hyphenatedWordSize = value; }

	private int preHyphen;

	public int PreHyphen { get => preHyphen;
 set => preHyphen = value; }

	private int postHyphen;

	public int PostHyphen { get => postHyphen;
 set => postHyphen = value; }

	private int consecutiveHyphens;

	public int ConsecutiveHyphens { get => consecutiveHyphens;
 set => consecutiveHyphens = value; }

	private double zone;

	public double Zone { get => zone;
 set => zone = value; }

	private double[] wordSpacing;

	/// <summary>
	/// Arrays are handed over by reference, not copied, so changing a returned or assigned array
	/// also changes this format.
	/// </summary>
	public double[] WordSpacing { get => wordSpacing;
 set => wordSpacing = value; }

	private double[] letterSpacing;

	public double[] LetterSpacing { get => letterSpacing;
 set => letterSpacing = value; }

	private double[] glyphSpacing;

	public double[] GlyphSpacing { get => glyphSpacing;
 set => glyphSpacing = value; }

	private double autoLeading;

	public double AutoLeading { get => autoLeading;
 set => autoLeading = value; }

	private LeadingMode leadingType;

	public LeadingMode LeadingType { get => leadingType;
 set => leadingType = value; }

	private bool hanging;

	public bool Hanging { get => hanging;
 set => hanging = value; }

	private bool burasagari;

	public bool Burasagari { get => burasagari;
 set => burasagari = value; }

	private int kinsokuOrder;

	public int KinsokuOrder { get => kinsokuOrder;
 set => kinsokuOrder = value; }

	private bool everyLineComposer;

	public bool EveryLineComposer { get => everyLineComposer;
 set => everyLineComposer = value; }

	/// <summary>
	/// The caches are separate fields from WordSpacing and LetterSpacing; nothing in this class
	/// fills, clears or syncs them when those properties change.
	/// </summary>
	private double[] wordSpacingCache;
	public double[] GetWordSpacingCache()
	{
		return wordSpacingCache;
	}

	public void SetWordSpacingCache(double[] value)
	{
		wordSpacingCache = value;
	}

	private double[] letterSpacingCache;
	public double[] GetLetterSpacingCache()
	{
		return letterSpacingCache;
	}

	public void SetLetterSpacingCache(double[] value)
	{
		letterSpacingCache = value;
	}

	/// <summary>
	/// This instance is the destination: values come from source.
	/// </summary>
	public void CopyFrom(IParagraphFormat source)
	{
		TextStyleUtilities.CopyParagraphStyle(this, source);
	}

	public bool __n88284b1a1d7e5230e8bcce41(IParagraphFormat other)
	{
		return TextStyleUtilities.AreParagraphStylesEqual(this, other);
	}
}
