/// <summary>
/// Logger that discards each error, trace and warning message it receives.
/// </summary>
internal sealed class NullLogger : GalnoRas.Redaction.Options.ILogger
{
    public void Error(string message)
    {
    }

    public void Trace(string message)
    {
    }

    public void Warning(string message)
    {
    }
}
