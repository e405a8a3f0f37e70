/*
 * Static logging facade over one shared ILogger. Until SetLogger is called, the first log call
 * installs a NullLogger3; calling SetLogger(null) makes the next log call install one again.
 */
using System.Diagnostics.CodeAnalysis;
using GalnoRas.Annotation.Logging;

internal static class Logger2
{
	private static ILogger logger;

	private static ILogger GetLogger()
	{
		bool flag = Logger2.logger == null;
		if (flag)
		{
			Logger2.SetLogger(new NullLogger3());
		}
		return Logger2.logger;
	}

	public static void SetLogger(ILogger logger)
	{
		Logger2.logger = logger;
	}

	public static void LogError(string message, System.Exception exception)
	{
		Logger2.GetLogger().Error(message, exception);
	}

	public static void LogWarning(string message)
	{
		Logger2.GetLogger().Warning(message);
	}

	public static void LogTrace(string message)
	{
		Logger2.GetLogger().Trace(message);
	}
}
