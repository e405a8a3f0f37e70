/// <summary>
/// Every method is a no-op: messages are discarded, and IsEnabled returns false for any context.
/// </summary>
internal static class Logger2
{
	public static void Log(string message, LogContext context)
	{
	}

	public static void LogWarning(string message, LogContext context)
	{
	}

	public static void LogFormat(string format, LogContext context, object[] args)
	{
	}

	public static bool IsEnabled(LogContext context)
	{
		return false;
	}
}
