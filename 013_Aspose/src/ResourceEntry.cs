/// <summary>
/// Mutable holder pairing a key and a value string with an owning FontDataSource, an enabled flag
/// and a handler. Only key and value are set by the constructor; the owner and handler stay null
/// and the flag stays false until their setters are called.
/// </summary>
internal sealed class ResourceEntry
{
	private string key;

	private string value;

	private FontDataSource owner;

	private bool enabled;

	private ResourceHandler handler;

	public ResourceEntry(string key, string value)
	{
		this.key = key;
		this.value = value;
	}

	public string GetKey()
	{
		return key;
	}

	public void SetKey(string key)
	{
		this.key = key;
	}

	public string GetValue()
	{
		return value;
	}

	public void SetValue(string value)
	{
		this.value = value;
	}

	public FontDataSource GetOwner()
	{
		return this.owner;
	}

	public void SetOwner(FontDataSource owner)
	{
		this.owner = owner;
	}

	public bool IsEnabled()
	{
		return this.enabled;
	}

	public void SetEnabled(bool enabled)
	{
		this.enabled = enabled;
	}

	public ResourceHandler GetHandler()
	{
		return this.handler;
	}

	public void SetHandler(ResourceHandler handler)
	{
		this.handler = handler;
	}
}
