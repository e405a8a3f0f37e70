/// <summary>
/// Holds a font size, a font name and a text through plain get and set methods with no checks.
/// </summary>
internal sealed class TextStyle5 : FilterableBase
{
	private float fontSize;
	private string fontName;
	private string text;

	public float GetFontSize()
	{
		return fontSize;
	}
	public void SetFontSize(float value)
	{
		fontSize = value;
	}

	public string GetFontName()
	{
		return fontName;
	}
	public void SetFontName(string value)
	{
		fontName = value;
	}

	public string GetText()
	{
		return text;
	}
	public void SetText(string value)
	{
		text = value;
	}
}
