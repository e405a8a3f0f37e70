/// <summary>
/// Returns the trimmed text after a line's first colon, or the whole trimmed line when it has no
/// colon.
/// </summary>
internal sealed class ValueParser
{
	internal static readonly char[] Separators;

	public static string ExtractValue(string line)
	{
		return line.Substring(line.IndexOf(':') + 1).Trim();
	}
}
