/// <summary>
/// Logs plain messages, exceptions, messages paired with exceptions, and verbatim text.
/// </summary>
internal interface ILogger
{
    void LogMessage(string message);
    void LogMessageAndException(string message, System.Exception exception);
    void LogException(System.Exception exception);
    void LogVerbatim(string message);
}
