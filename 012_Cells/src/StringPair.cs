/// <summary>
/// Holds a display name and a value, both starting as empty strings rather than null.
/// </summary>
internal class StringPair
{
	internal string DisplayName = string.Empty;

	internal string Value = string.Empty;

	public StringPair()
	{
	}
}
