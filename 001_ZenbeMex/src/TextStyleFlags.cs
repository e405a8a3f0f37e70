/// <summary>
/// Carries four read-only text style switches (bold, italic, underline and strikethrough), fixed at
/// construction and exposed through one getter each.
/// </summary>
internal sealed class TextStyleFlags
{
	private readonly bool bold;

	private readonly bool italic;

	private readonly bool underline;

	private readonly bool strikethrough;

	public TextStyleFlags(bool bold, bool italic, bool underline, bool strikethrough)
	{
		this.bold = bold;
		this.italic = italic;
		this.underline = underline;
		this.strikethrough = strikethrough;
	}

	public bool GetBold()
	{
		return bold;
	}

	public bool GetItalic()
	{
		return italic;
	}

	public bool GetUnderline()
	{
		return underline;
	}

	public bool GetStrikethrough()
	{
		return strikethrough;
	}
}
