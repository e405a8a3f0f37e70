/// <summary>
/// Accepts messages and warnings as strings and has an explicit Flush.
/// </summary>
internal interface ILogSink
{
    void Log(string message);

    void LogWarning(string message);

    void Flush();
}
