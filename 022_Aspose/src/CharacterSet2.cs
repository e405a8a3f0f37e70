/// <summary>
/// Describes a Unicode block as an inclusive code-point range tagged with a CodePage; the
/// predefined blocks are gathered in AllBlocks so a character can be matched by calling Contains on
/// each entry.
/// </summary>
internal sealed class CharacterSet2
{
    public CharacterSet2(int start, int end, CodePage script)
	{
		this.RangeStart = start;
		this.RangeEnd = end;
		this.Script = script;
	}
	/// <summary>
	/// Sentinel with both bounds -1; Contains is always false for it, since every char exceeds -1,
	/// and AllBlocks leaves it out.
	/// </summary>
	public static CharacterSet2 Unknown = new CharacterSet2(-1, -1, CodePage.Unknown);
	public static CharacterSet2 BasicLatin = new CharacterSet2(0, 127, CodePage.BasicLatin);
	public static CharacterSet2 Latin1Supplement = new CharacterSet2(128, 255, CodePage.Latin1Supplement);
	public static CharacterSet2 LatinExtendedA = new CharacterSet2(256, 383, CodePage.LatinExtendedA);
	public static CharacterSet2 LatinExtendedB = new CharacterSet2(384, 591, CodePage.LatinExtendedB);
	public static CharacterSet2 Devanagari = new CharacterSet2(2304, 2431, CodePage.Devanagari);
	public static CharacterSet2 Telugu = new CharacterSet2(3072, 3199, CodePage.Telugu);
	public static CharacterSet2 Thai = new CharacterSet2(3584, 3711, CodePage.Thai);
	/// <summary>
	/// Static initializers run in textual order, so this array must stay below the block fields or
	/// it would capture nulls.
	/// </summary>
	public static readonly CharacterSet2[] AllBlocks = new CharacterSet2[]
	{
		BasicLatin,
		Latin1Supplement,
		LatinExtendedA,
		LatinExtendedB,
		Devanagari,
		Telugu,
		Thai
	};
	public bool Contains(char character)
	{
		// Both bounds are inclusive: 'é' (233) passes 233 >= 128 and 233 <= 255, so it matches
		// Latin1Supplement.
		return character >= RangeStart && !(character > RangeEnd);
	}
	public bool IsUndefined()
	{
		return this.RangeStart == -1 || this.RangeEnd == -1;
	}

	public int RangeStart;
	public int RangeEnd;
	public CodePage Script;
}
