/// <summary>
/// Holds a mutable primary and secondary string with get and set methods. The tertiary string has
/// no accessor: it comes from the three-argument constructor or is written directly as an internal
/// field, and it stays null with the two-argument constructor.
/// </summary>
internal sealed class NamePair2
{
	private string primary;

	private string secondary;

	internal string tertiary;

	internal NamePair2(string primary, string secondary)
	{
		this.primary = primary;
		this.secondary = secondary;
	}

	internal NamePair2(string primary, string secondary, string tertiary)
	{
		this.primary = primary;
		this.secondary = secondary;
		this.tertiary = tertiary;
	}

	public string GetPrimary()
	{
		return primary;
	}

	public void SetPrimary(string primary)
	{
		this.primary = primary;
	}

	public string GetSecondary()
	{
		return secondary;
	}

	public void SetSecondary(string secondary)
	{
		this.secondary = secondary;
	}
}
