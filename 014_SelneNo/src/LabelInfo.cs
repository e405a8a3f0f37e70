/// <summary>
/// Plain holder for a title, a subtitle and a separator character, each read and replaced through
/// its own get and set pair.
/// </summary>
[Label]
internal sealed class LabelInfo
{
	private string title;

	private string subtitle;

	private char separator;

	public string GetTitle()
	{
		return title;
	}

	public void SetTitle(string value)
	{
		title = value;
	}

	public string GetSubtitle()
	{
		return subtitle;
	}

	public void SetSubtitle(string value)
	{
		subtitle = value;
	}

	public char GetSeparator()
	{
		return separator;
	}

	public void SetSeparator(char value)
	{
		separator = value;
	}
}
