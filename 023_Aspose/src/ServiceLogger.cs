using System;

/// <summary>
/// Logging class that forwards messages to the service logger.
/// </summary>
internal sealed class ServiceLogger : Vc
{
    /// <summary>
    /// Initializes a new instance of the ServiceLogger class.
    /// </summary>
    public ServiceLogger()
    {
    }

    /// <summary>
    /// Gets the logger object.
    /// </summary>
    private Gc GetLogger()
    {
        // The logger is fetched from the service host on every call rather than cached.
        return ServiceHost.Instance().GetProvider().dhiFd();
    }

    /// <summary>
    /// Logs an informational message.
    /// </summary>
    /// <param name="str">A message for logging.</param>
    public void LogInfo(string str)
    {
        // Nothing is formatted unless the check passes.
        if (this.GetLogger().GciFv())
        {
            this.GetLogger().GciFv(string.Format(ResourceCache.Lookup(596736790), str));
        }
    }

    /// <summary>
    /// Logs an error.
    /// </summary>
    /// <param name="str">A message for logging.</param>
    /// <param name="ex">Exception to log.</param>
    public void LogError(string str, Exception ex)
    {
        // ex must not be null once the check passes, since ToString is called on it.
        if (this.GetLogger().GciFv())
        {
            this.GetLogger().GciFd(string.Format(ResourceCache.Lookup(596736887), str, ex.ToString()));
        }
    }

    /// <summary>
    /// Logs an error.
    /// </summary>
    /// <param name="ex">Exception to log.</param>
    public void LogException(Exception ex)
    {
        if (this.GetLogger().GciFv())
        {
            this.GetLogger().GciFd(string.Format(ResourceCache.Lookup(596736834), ex.ToString()));
        }
    }

    /// <summary>
    /// Logs a debug message.
    /// </summary>
    /// <param name="str">A message for logging.</param>
    public void LogDebug(string str)
    {
        // Debug messages use a separate check and are passed through without formatting.
        if (this.GetLogger().GciFd())
        {
            this.GetLogger().GciFd(str);
        }
    }
}
