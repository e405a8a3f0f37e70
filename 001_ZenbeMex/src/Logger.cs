/// <summary>
/// Every overload accepts its arguments and returns without doing anything, so calls to Logger
/// produce no output.
/// </summary>
internal static class Logger
{
	public static void Log(string message)
	{
	}

	public static void Log(object value)
	{
	}

	public static void LogError(string message)
	{
	}

	public static void LogError(object value)
	{
	}

	public static void LogWarning(string message)
	{
	}

	public static void Log(string format, object[] args)
	{
	}

	public static void Log()
	{
	}

	public static void LogError()
	{
	}

	public static void LogWarning()
	{
	}
}
