/// <summary>
/// Holds three key strings read from the string table, plus the letter count 26 and the digit count
/// 10. The private constructor prevents any instance from being created.
/// </summary>
[LabelAttribute]
internal sealed class Constants3
{
	public static readonly string PrimaryKey = StringTable.GetString(1523015174);

	public static readonly string SecondaryKey = StringTable.GetString(1523015396);

	/// <summary>
	/// This key reads the same string id as SecondaryKey, so the two strings are equal.
	/// </summary>
	public static readonly string FallbackKey = StringTable.GetString(1523015396);

	public static readonly int LetterCount = 26;

	public static readonly int DigitCount = 10;

	private Constants3()
	{
	}
}
