/// <summary>
/// Holds a name, a string value and an enabled flag, all set by the constructor and readable only
/// through getters.
/// </summary>
internal sealed class NamedFlagEntry
{
	private string name;

	private string value;

	private bool enabled;

	public NamedFlagEntry(string name, string value, bool enabled)
	{
		this.name = name;
		this.value = value;
		this.enabled = enabled;
	}

	public string GetName()
	{
		return name;
	}

	public string GetValue()
	{
		return value;
	}

	public bool GetEnabled()
	{
		return enabled;
	}
}
