/// <summary>
/// Pairs a key fixed at construction with a settable string value that starts null.
/// </summary>
internal sealed class NamedText
{
	private readonly string key;

	private string value;

	public NamedText(string key)
	{
		this.key = key;
	}

	public string GetValue()
	{
		return this.value;
	}

	public void SetValue(string value)
	{
		this.value = value;
	}

	public string GetKey()
	{
		return this.key;
	}
}
