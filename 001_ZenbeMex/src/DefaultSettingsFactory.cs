internal static class DefaultSettingsFactory
{
	/// <summary>
	/// Returns a new instance on every call; IsDisabled is always false.
	/// </summary>
	public static IStreamDecoder CreateDefaultSettings()
	{
		return new DefaultSettingsNode();
	}

	public static bool IsDisabled()
	{
		return false;
	}
}
