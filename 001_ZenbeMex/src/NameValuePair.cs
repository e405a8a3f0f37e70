/// <summary>
/// Holds a name fixed at construction and a string value that can be replaced later; the
/// constructor sets the value through SetValue.
/// </summary>
internal sealed class NameValuePair
{
	internal NameValuePair(string name, string value)
	{
		this.name = name;
		this.SetValue(value);
	}

	internal string GetName()
	{
		return this.name;
	}

	internal string GetValue()
	{
		return this.value;
	}

	internal void SetValue(string value)
	{
		this.value = value;
	}

	private readonly string name;

	private string value;
}
