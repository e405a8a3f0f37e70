/// <summary>
/// Holds one text string and reports the fixed kind value 85.
/// </summary>
internal sealed class TextNode2 : StyledElement
{
	private string text;

	internal string GetText()
	{
		return text;
	}

	internal void SetText(string value)
	{
		text = value;
	}

	internal override byte GetKind()
	{
		return 85;
	}
}
