/// <summary>
/// Accepts log and warning messages and discards them; both methods do nothing.
/// </summary>
internal static class DebugLog2
{
	public static void Log(string message)
	{
	}

	public static void LogWarning(string message)
	{
	}
}
