/// <summary>
/// Builds four strings, each a different resource-string prefix followed by one shared suffix that
/// is loaded once when the type initializes.
/// </summary>
internal static class ResourcePaths
{
	private static readonly string suffix = ResourceStrings.Get(844083946);
	public static string GetLogPath()
	{
		return ResourceStrings.Get(844083545) + suffix;
	}
	public static string GetCachePath()
	{
		return ResourceStrings.Get(844083569) + suffix;
	}
	public static string GetTempPath()
	{
		return ResourceStrings.Get(844083505) + suffix;
	}
	public static string GetConfigPath()
	{
		return ResourceStrings.Get(844083699) + suffix;
	}
}
