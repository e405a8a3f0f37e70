/// <summary>
/// Empty sealed class marked with Label, with only a default constructor.
/// </summary>
[Label]
internal sealed class PlaceholderType10
{
	public PlaceholderType10()
	{
	}
}
