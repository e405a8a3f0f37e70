/// <summary>
/// Forwards log messages to the configured sink, if any.
/// </summary>
internal static class Logger
{
    /// <summary>
    /// While this is null, every method here does nothing, and IsLogged returns false.
    /// </summary>
    public static ILogSink2 Logger2 { get; set; }

    public static void Log(string message, LogLevel level)
    {
        if (Logger2 == null)
        {
            return;
        }

        Logger2.Log(message, level);
    }

    /// <summary>
    /// Errors are forwarded to the sink's warning method.
    /// </summary>
    public static void LogError(string message, LogLevel level)
    {
        if (Logger2 == null)
        {
            return;
        }

        Logger2.LogWarning(message, level);
    }

    public static void LogWithArgs(string message, LogLevel level, object[] args)
    {
        if (Logger2 == null)
        {
            return;
        }

        Logger2.LogFormat(message, level, args);
    }

    /// <summary>
    /// Lets callers check the level before building a message.
    /// </summary>
    public static bool IsLogged(LogLevel level)
    {
        if (Logger2 == null)
        {
            return false;
        }

        return Logger2.IsLevelEnabled(level);
    }
}
