/// <summary>
/// Holds a title and a description string, each read and written through its own getter and setter,
/// with no checks.
/// </summary>
internal sealed class LabelPair
{
	private string title;
	private string description;

	public LabelPair()
	{ }

	internal string GetTitle()
	{
		return title;
	}
	internal void SetTitle(string value)
	{
		title = value;
	}
	internal string GetDescription()
	{
		return description;
	}
	internal void SetDescription(string value)
	{
		description = value;
	}
}
