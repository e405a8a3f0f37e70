/// <summary>
/// Mutable holder for a name, a string value, an enabled flag and a FontMatch handler. The
/// constructor sets the value, the name and the flag. The handler stays null until SetHandler is
/// called, and no setter checks its input.
/// </summary>
internal sealed class ValueBinding
{
	private string name;

	private string value;

	private bool enabled;

	private FontMatch handler;

	internal ValueBinding(string name, string value, bool enabled)
	{
		SetValue(value);
		SetName(name);
		SetEnabled(enabled);
	}

	internal string GetName()
	{
		return name;
	}

	internal void SetName(string name)
	{
		this.name = name;
	}

	internal string GetValue()
	{
		return value;
	}

	internal void SetValue(string value)
	{
		this.value = value;
	}

	internal bool IsEnabled()
	{
		return enabled;
	}

	internal void SetEnabled(bool enabled)
	{
		this.enabled = enabled;
	}

	internal FontMatch GetHandler()
	{
		return handler;
	}

	internal void SetHandler(FontMatch handler)
	{
		this.handler = handler;
	}
}
