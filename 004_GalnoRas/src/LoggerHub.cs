/*
 * Routes error, warning and trace messages to one shared ILogger. A ConsoleLogger is created
 * lazily on first use if none was set, so callers never need to configure logging.
 */
using System;
using GalnoRas.Comparison.Logging;

internal static class LoggerHub
{
    private static ILogger logger;

    private static ILogger GetLogger()
    {
        // Passing null to SetLogger makes the next log call fall back to a new ConsoleLogger.
        if (LoggerHub.logger == null)
        {
            LoggerHub.SetLogger(new ConsoleLogger());
        }

        return LoggerHub.logger;
    }

    public static void SetLogger(ILogger logger)
    {
        LoggerHub.logger = logger;
    }

    public static void LogError(string message, Exception exception)
    {
        ILogger target = LoggerHub.GetLogger();
        target.Error(message, exception);
    }

    public static void LogWarning(string message)
    {
        ILogger target = LoggerHub.GetLogger();
        target.Warning(message);
    }

    public static void LogTrace(string message)
    {
        ILogger target = LoggerHub.GetLogger();
        target.Trace(message);
    }
}
