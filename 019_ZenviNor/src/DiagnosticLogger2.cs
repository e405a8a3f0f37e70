using System;

/// <summary>
/// A logger that forwards messages to the engine's log
/// </summary>
sealed class DiagnosticLogger2 : ILogger
{
    /// <summary>
    /// The logger
    /// </summary>
    private ILabeled2 GetLogger()
    {
        // The engine log is looked up again on every call, so logging always uses the current
        // secondary engine.
        return ServiceLocator2.GetInstance().GetSecondaryEngine().GetLog();
    }

    /// <summary>
    /// Logs a message
    /// </summary>
    /// <param name="description">The description<see cref="string"/></param>
    public void Log(string description)
    {
        // Messages are formatted only when the log is visible, so hidden logs cost no formatting.
        if (this.GetLogger().IsVisible())
        {
            // Plain messages go to SetTag, while the exception overloads go to SetLabel.
            this.GetLogger().SetTag(string.Format(ResourceStrings2.GetString(-923714125), description));
        }
    }

    /// <summary>
    /// Logs a message with an exception
    /// </summary>
    /// <param name="description">The description<see cref="string"/></param>
    /// <param name="exception">The exception<see cref="Exception"/></param>
    public void Log(string description, System.Exception exception)
    {
        if (this.GetLogger().IsVisible())
        {
            // A null exception throws NullReferenceException here, but only when the log is
            // visible.
            this.GetLogger().SetLabel(string.Format(ResourceStrings2.GetString(-923714158), description, exception.ToString()));
        }
    }

    /// <summary>
    /// Logs an exception
    /// </summary>
    /// <param name="exception">The exception<see cref="Exception"/></param>
    public void Log(System.Exception exception)
    {
        if (this.GetLogger().IsVisible())
        {
            this.GetLogger().SetLabel(string.Format(ResourceStrings2.GetString(-923714225), exception.ToString()));
        }
    }

    /// <summary>
    /// Defines the Warning
    /// </summary>
    /// <param name="description">The description<see cref="string"/></param>
    public void Warn(string description)
    {
        // Warnings are gated on IsEnabled, not IsVisible, and are passed on without formatting.
        if (this.GetLogger().IsEnabled())
        {
            this.GetLogger().SetLabel(description);
        }
    }
}
