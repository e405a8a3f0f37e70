/// <summary>
/// Provides an information about the range of characters of the language.
/// </summary>
internal sealed class UnicodeBlockRange
{
	/// <summary>
	/// The starting character of the range
	/// </summary>
	public int StartCode;

	/// <summary>
	/// The ending character of the range
	/// </summary>
	public int EndCode;

	/// <summary>
	/// The language identifier
	/// </summary>
	public CharCode ScriptId;

	/// <summary>
	/// Initializes an instance of class.
	/// </summary>
	/// <param name="reservedStart">The starting char of the range.</param>
	/// <param name="reservedEnd">The ending char of the range.</param>
	/// <param name="languageId">The language identifier.</param>
	public UnicodeBlockRange(int reservedStart, int reservedEnd, CharCode languageId)
	{
		// Both bounds are inclusive code points; for example, BasicLatin covers 0..127.
		StartCode = reservedStart;
		EndCode = reservedEnd;
		ScriptId = languageId;
	}

	/// <summary>
	/// Initializes an instance of class.
	/// </summary>
	/// <param name="reservedStart">The starting char of the range.</param>
	/// <param name="reservedEnd">The ending char of the range.</param>
	public UnicodeBlockRange(int reservedStart, int reservedEnd)
	{
		StartCode = reservedStart;
		EndCode = reservedEnd;
		// Without an identifier the range gets CharCode.Undefined, but its bounds still work in
		// Contains.
		ScriptId = CharCode.Undefined;
	}

	/// <summary>
	/// Missing language, undefined.
	/// </summary>
	public static UnicodeBlockRange Undefined = new UnicodeBlockRange(-1, -1, CharCode.Undefined);

	/// <summary>
	/// Basic Latin(0000-007F)
	/// </summary>
	public static UnicodeBlockRange BasicLatin = new UnicodeBlockRange(0, 127, CharCode.BasicLatin);

	/// <summary>
	/// Latin-1 Supplement(0080-00FF)
	/// </summary>
	public static UnicodeBlockRange Latin1Supplement = new UnicodeBlockRange(128, 255, CharCode.Latin1Supplement);

	/// <summary>
	/// Latin Extended-A(0100-017F)
	/// </summary>
	public static UnicodeBlockRange LatinExtendedA = new UnicodeBlockRange(256, 383, CharCode.LatinExtendedA);

	/// <summary>
	/// Latin Extended-B(0180-024F)
	/// </summary>
	public static UnicodeBlockRange LatinExtendedB = new UnicodeBlockRange(384, 591, CharCode.LatinExtendedB);

	/// <summary>
	/// Devanagari(0900-097F)
	/// </summary>
	public static UnicodeBlockRange Devanagari = new UnicodeBlockRange(2304, 2431, CharCode.Devanagari);

	/// <summary>
	/// Telugu(0C00-0C7F)
	/// </summary>
	public static UnicodeBlockRange Telugu = new UnicodeBlockRange(3072, 3199, CharCode.Telugu);

	/// <summary>
	/// Thai(0E00-0E7F)
	/// </summary>
	public static UnicodeBlockRange Thai = new UnicodeBlockRange(3584, 3711, CharCode.Thai);

	/// <summary>
	/// The available language ranges
	/// </summary>
	public static readonly UnicodeBlockRange[] AllRanges = new UnicodeBlockRange[7] { BasicLatin, Latin1Supplement, LatinExtendedA, LatinExtendedB, Devanagari, Telugu, Thai };

	/// <summary>
	/// Checks whether the given char lies in the range
	/// </summary>
	/// <param name="symbol">The char.</param>
	/// <returns>A flag to see whether the char lies in the range.</returns>
	public bool Contains(char symbol)
	{
		// A char is never negative, so a range with -1 bounds never contains anything.
		if (symbol < StartCode)
		{
			return false;
		}
		// The upper bound is inclusive: 127 falls in BasicLatin and 128 in Latin1Supplement.
		return symbol <= EndCode;
	}

	/// <summary>
	/// Checks whether this record defines an
	/// undefined chars.
	/// </summary>
	/// <returns>The flag to see whether this instance defines an unknown chars.</returns>
	public bool IsUndefined()
	{
		// Either bound being -1 marks the range undefined, even when the other bound is valid.
		if (StartCode == -1)
		{
			return true;
		}
		return EndCode == -1;
	}
}
