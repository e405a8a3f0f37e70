/// <summary>
/// Holds static defaults: prefix, separator and suffix text from StringTable, and length limits of
/// 10 and 26. The separator and suffix are read from one entry, so they hold equal text, and the
/// private constructor blocks instances.
/// </summary>
[Label]
internal sealed class FormatDefaults2
{
	public static readonly string defaultPrefix = StringTable.GetString(1523015174);

	public static readonly string defaultSeparator = StringTable.GetString(1523015396);

	public static readonly string defaultSuffix = StringTable.GetString(1523015396);

	public static readonly int maxLength = 26;

	public static readonly int minLength = 10;

	private FormatDefaults2()
	{
	}
}
