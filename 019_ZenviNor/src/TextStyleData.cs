/// <summary>
/// Holds a text style's font file name, big-font file name and a prefix character, set and read
/// through plain accessors with no checks.
/// </summary>
internal sealed class TextStyleData
{
	private string fontFile;

	private string bigFontFile;

	private char prefixChar;

	public string GetFontFile()
	{
		return fontFile;
	}

	public void SetFontFile(string value)
	{
		fontFile = value;
	}

	public string GetBigFontFile()
	{
		return bigFontFile;
	}

	public void SetBigFontFile(string value)
	{
		bigFontFile = value;
	}

	public char GetPrefixChar()
	{
		return prefixChar;
	}

	public void SetPrefixChar(char value)
	{
		prefixChar = value;
	}
}
