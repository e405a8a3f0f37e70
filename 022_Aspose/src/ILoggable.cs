/// <summary>
/// Returns an ILogSink through GetLogger.
/// </summary>
internal interface ILoggable {
    ILogSink GetLogger();
}
