/// <summary>
/// Formats text together with its length through a resource pattern, and null or empty text gives
/// an empty string.
/// </summary>
internal sealed class SizedText
{
	public SizedText(string value)
	{
		this.text = value;
	}

	public override string ToString()
	{
		if (string.IsNullOrEmpty(this.text))
		{
			return string.Empty;
		}
		string arg = ResourceStrings2.GetString(-923309582);
		int length = this.text.Length;
		return string.Format(arg, length, this.text);
	}

	private string text;
}
