/// <summary>
/// Record info holding one text string, which is null until SetText runs.
/// </summary>
internal sealed class TextValueHolder : RecordInfo
{
	private string text;

	public TextValueHolder()
	{
	}

	internal string GetText()
	{
		return text;
	}

	internal void SetText(string value)
	{
		text = value;
	}
}
