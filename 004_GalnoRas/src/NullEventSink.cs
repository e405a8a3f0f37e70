/// <summary>
/// Shared do-nothing processor: every Process overload ignores its arguments, so passing Instance
/// where an IProcessor is needed discards the events.
/// </summary>
internal sealed class NullEventSink : IProcessor
{
    public static readonly NullEventSink Instance = new NullEventSink();

    public void Process(LogLevel3 sender, LogCategory eventArgs, string cultureName)
    {
    }

    public void Process(LogLevel3 sender, LogCategory eventArgs, string cultureName, object key)
    {
    }

    public void Process(LogLevel3 sender, LogCategory eventArgs, string cultureName, object key, object subKey)
    {
    }
}
