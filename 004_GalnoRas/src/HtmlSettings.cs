/// <summary>
/// Holds a key-value store and a logger behind plain get/set pairs; nothing initializes either, so
/// both start null.
/// </summary>
internal sealed class HtmlSettings
{
	private IKeyValueStore2 _primary;

	private ILogger2 _secondary;

	public IKeyValueStore2 GetPrimary()
	{
		return _primary;
	}

	public void SetPrimary(IKeyValueStore2 value)
	{
		_primary = value;
	}

	public ILogger2 GetSecondary()
	{
		return _secondary;
	}

	public void SetSecondary(ILogger2 value)
	{
		_secondary = value;
	}
}
