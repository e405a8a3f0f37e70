/// <summary>
/// Represents a logger that discards all messages.
/// </summary>
internal sealed class NullLogger : GalnoRas.Viewer.Logging.ILogger {
    /// <summary>
    /// Initializes a new instance of the <see cref="NullLogger"/> class.
    /// </summary>
    private NullLogger() {
    }
    /// <summary>
    /// The shared instance.
    /// </summary>
    public static readonly GalnoRas.Viewer.Logging.ILogger Instance = new NullLogger();
    /// <summary>
    /// Writes the error message and exception.
    /// </summary>
    /// <param name="message">The message.</param>
    /// <param name="exception">The exception.</param>
    public void Error(string message, System.Exception exception) {
    }
    /// <summary>
    /// Writes the warning message.
    /// </summary>
    /// <param name="message">The message.</param>
    public void Warning(string message) {
    }
    /// <summary>
    /// Writes the trace message.
    /// </summary>
    /// <param name="message">The message.</param>
    public void Trace(string message) {
    }
}
