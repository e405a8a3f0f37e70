using System;

// ReSharper disable IdentifierTypo
// ReSharper disable CommentTypo
// ReSharper disable InvalidXmlDocComment
// ReSharper disable ArrangeThisQualifier
// ReSharper disable InconsistentNaming
/// <summary>
/// A class that implements an interface for working with loggers.
/// </summary>
internal sealed class LogAdapter : ILogger {
	/// <summary>
    /// Initializes a new instance of the <see cref="LogAdapter"/> class.
    /// </summary>
    public LogAdapter() {}

	/// <summary>
    /// Gets a reference to the log handler.
    /// </summary>
    /// <returns>A reference to the log handler.</returns>
    private Handler GetHandler() {
		// The handler is looked up on every call rather than cached, so each log call uses
		// whichever handler is active at that moment.
		return Services.GetInstance().GetSecondary().GetHandler();
	}

	/// <summary>
    /// Logs a debug message.
    /// </summary>
    /// <param name="message">The debug message.</param>
    public void Log(string message) {
        // Debug output is written only when the handler is in verbose mode; otherwise the message
        // is dropped without being formatted.
        if(GetHandler().IsVerbose()) {
            GetHandler().WriteVerbose(string.Format(ResourceStrings.GetString(-1405647322), (object)message));
        }
    }

	/// <summary>
    /// Logs an error message.
    /// </summary>
    /// <param name="message">The error message.</param>
    /// <param name="exception">The exception detected.</param>
    public void LogError(string message, Exception exception) {
        // Errors are gated on verbose mode, not on the enabled flag, so they are dropped whenever
        // verbose output is off.
        if(GetHandler().IsVerbose()) {
            // The exception must not be null, since ToString is called on it once verbose mode is
            // on.
            GetHandler().Write(string.Format(ResourceStrings.GetString(-1405647289), (object)message, (object)exception.ToString()));
        }
    }

	/// <summary>
    /// Logs an exception.
    /// </summary>
    /// <param name="exception">The exception.</param>
    public void LogException(Exception exception) {
        if(GetHandler().IsVerbose()) {
            GetHandler().Write(string.Format(ResourceStrings.GetString(-1405647246), (object)exception.ToString()));
        }
    }

	/// <summary>
    /// Logs a warning message.
    /// </summary>
    /// <param name="message">The warning message.</param>
    public void LogWarning(string message) {
        // Warnings are written unformatted and only need the handler to be enabled, unlike the
        // other methods.
        if(GetHandler().IsEnabled()) {
            GetHandler().Write(message);
        }
    }
}
