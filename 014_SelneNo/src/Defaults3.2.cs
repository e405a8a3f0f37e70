/*
 * Static constants only: three string table texts, the last two from one entry, plus counts 26 and
 * 10; the private constructor blocks instances.
 */
using SelneNo;

[Label]
internal sealed class Defaults3
{
	public static readonly string DefaultTextPrimary = StringTable.GetString(1523015174);

	public static readonly string DefaultTextSecondary = StringTable.GetString(1523015396);

	public static readonly string DefaultTextTertiary = StringTable.GetString(1523015396);

	public static readonly int LetterCount = 26;

	public static readonly int DigitCount = 10;

	private Defaults3()
	{
	}
}
