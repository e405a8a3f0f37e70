/// <summary>
/// Logging sink whose methods ignore their arguments and whose IsEnabled always returns false.
/// </summary>
internal static class NullLog
{
	public static void Debug(string message, mP level)
	{
	}
	public static void Info(string message, mP level)
	{
	}
	public static void Error(string message, mP level, object[] args)
	{
	}
	public static bool IsEnabled(mP level)
	{
	    return false;
	}
}
