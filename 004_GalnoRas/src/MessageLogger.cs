/// <summary>
/// Wraps a LoggerForwarder and passes it the name of a ProtectedStreamEntry, at error level through
/// LogError or at trace level through LogTrace.
/// </summary>
internal sealed class MessageLogger
{
    private readonly LoggerForwarder logger;

    public MessageLogger(LoggerForwarder logger)
    {
        this.logger = logger;
    }

    public void LogError(ProtectedStreamEntry entry)
    {
        this.logger.Error(entry.EntryName());
    }

    public void LogTrace(ProtectedStreamEntry entry)
    {
        this.logger.Trace(entry.EntryName());
    }
}
