/// <summary>
/// Holds two independent strings, a primary and a secondary text, with plain get and set methods
/// and no checks.
/// </summary>
internal sealed class TextInfo : FilterPrimitive
{
	private string primaryText;

	private string secondaryText;

	public string GetPrimaryText()
	{
		return primaryText;
	}

	public void SetPrimaryText(string value)
	{
		primaryText = value;
	}

	public string GetSecondaryText()
	{
		return secondaryText;
	}

	public void SetSecondaryText(string value)
	{
		secondaryText = value;
	}
}
