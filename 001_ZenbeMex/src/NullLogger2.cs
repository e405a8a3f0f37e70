/// <summary>
/// Warning sink that discards every message; its private constructor makes the static Instance the
/// single shared instance.
/// </summary>
internal sealed class NullLogger2 : IWarningSink
{
    private NullLogger2()
    {
    }

    public static readonly NullLogger2 Instance = new NullLogger2();

    public void Log(LogLevel level, DiagnosticCode code, string message)
    {
    }

    public void Log(LogLevel level, DiagnosticCode code, string message, object arg)
    {
    }

    public void Log(LogLevel level, DiagnosticCode code, string message, object arg1, object arg2)
    {
    }
}
