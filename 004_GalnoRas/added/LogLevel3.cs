/// <summary>
/// Severity of a message handed to a processor's log.
/// </summary>
internal enum LogLevel3
{
    Info,

    Warning,

    Error,

    Record
}
