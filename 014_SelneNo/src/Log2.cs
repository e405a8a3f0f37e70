/// <summary>
/// Forwards log calls to one shared, replaceable sink held in a static field, which SetSink can
/// swap or clear at any time. Each method reads the sink through GetSink and does nothing when it
/// is null. IsEnabled returns false without a sink, otherwise whatever the sink's TryWriteEntry
/// reports for that level.
/// </summary>
internal static class Log2
{
    private static IResourceWriter sink;

    static Log2()
    {
    }

    public static IResourceWriter GetSink()
    {
        return sink;
    }

    public static void SetSink(IResourceWriter value)
    {
        sink = value;
    }

    public static void Write(string message, LogLevel level)
    {
        if (GetSink() != null)
        {
            GetSink().WriteEntry(message, level);
        }
    }

    public static void Report(string message, LogLevel level)
    {
        if (GetSink() != null)
        {
            // Unlike Write, this goes to the sink's asynchronous entry method.
            GetSink().WriteEntryAsync(message, level);
        }
    }

    public static void WriteFormatted(string message, LogLevel level, object[] args)
    {
        if (GetSink() != null)
        {
            GetSink().WriteFormatted(message, level, args);
        }
    }

    public static bool IsEnabled(LogLevel level)
    {
        bool result;
        if (GetSink() == null)
        {
            result = false;
        }
        else
        {
            result = GetSink().TryWriteEntry(level);
        }
        return result;
    }
}
