/// <summary>
/// Static read-only constants: three strings from StringTable by numeric identifier, the second and
/// third with the same identifier, and two counts.
/// </summary>
[Label]
internal sealed class Defaults8
{
	private Defaults8()
	{
	}

	public static readonly string PrimaryKey = StringTable.GetString(1523015174);

	public static readonly string SecondaryKey = StringTable.GetString(1523015396);

	public static readonly string TertiaryKey = StringTable.GetString(1523015396);

	public static readonly int AlphabetSize = 26;

	public static readonly int DigitCount = 10;
}
