/// <summary>
/// Holds a TagId, two shorts, a TagType, a kind code, two flags and a text; only the text can
/// change after construction. ToString returns the text only when the kind is 65 and the text is
/// not empty, and otherwise returns the element's own ToString.
/// </summary>
internal sealed class SortKey
{
	private TagId element;

	private short offsetX;

	private short offsetY;

	private TagType style;

	private short kind;

	private bool bold;

	private bool italic;

	private string text;

	public SortKey(TagId id, short level, short bullet, TagType font, short format, bool isLegal, bool isNoRestart, string text)
	{
		element = id;
		offsetX = level;
		offsetY = bullet;
		style = font;
		kind = format;
		bold = isLegal;
		italic = isNoRestart;
		this.text = text;
	}

	public override string ToString()
	{
		if (kind != 65 || text.Length == 0)
		{
			return element.ToString();
		}
		return text;
	}

	public TagId GetElement()
	{
		return element;
	}

	public short GetOffsetX()
	{
		return offsetX;
	}

	public short GetOffsetY()
	{
		return offsetY;
	}

	public TagType GetStyle()
	{
		return style;
	}

	public short GetKind()
	{
		return kind;
	}

	public bool IsBold()
	{
		return bold;
	}

	public bool IsItalic()
	{
		return italic;
	}

	public string GetText()
	{
		return text;
	}

	internal void SetText(string value)
	{
		text = value;
	}
}
