/// <summary>
/// Makes strings start with the ByteOrderMark character. EnsurePrefix supplies DefaultPrefix for
/// empty input, and NormalizePrefix strips TrimCharacter from both ends when the text begins with
/// it.
/// </summary>
internal static class ZeroWidthText
{
	public static readonly string ByteOrderMark = char.ConvertFromUtf32(65279);

	public static readonly string TrimCharacter = char.ConvertFromUtf32(16191);

	public static readonly string DefaultPrefix = string.Concat(ByteOrderMark, StringTable.GetString(1522931345));

	public static string EnsurePrefix(string text)
	{
		if (string.IsNullOrEmpty(text))
		{
			text = DefaultPrefix;
		}
		if (text[0].ToString() != ByteOrderMark)
		{
			text = ByteOrderMark + text;
		}
		return text;
	}

	public static string NormalizePrefix(string text)
	{
		if (string.IsNullOrEmpty(text))
		{
			text = ByteOrderMark;
		}
		if (text[0].ToString() == TrimCharacter)
		{
			// Example: X + "ab" + X, where X is TrimCharacter, becomes "ab" and then gets the
			// mark; text trimmed to nothing yields the mark alone.
			text = text.Trim(TrimCharacter.ToCharArray());
		}
		if (text.Length == 0 || text[0].ToString() != ByteOrderMark)
		{
			text = ByteOrderMark + text;
		}
		return text;
	}
}
