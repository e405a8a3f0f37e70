/*
 * Forwards log text to a sink that it fetches again from the service locator's renderer on every
 * call. Messages, exceptions and errors are formatted with string-table templates and sent only
 * when one check on the sink passes. Warnings use a different check and are passed through
 * unformatted.
 */
using System;

internal sealed class DiagnosticLogger : ILogger
{
    #region Constructors

    public DiagnosticLogger()
    {
    }
    #endregion
    #region Public methods

    private IDitherer GetSink()
    {
        return ServiceLocator.Instance().GetRenderer().agzv();
    }

    public void Log(string msg)
    {
        if (GetSink().arrj())
        {
            GetSink().arrl(string.Format(StringTable.GetString(1523049793), msg));
        }
    }

    public void LogException(string msg, Exception ex)
    {
        if (GetSink().arrj())
        {
            GetSink().arrk(string.Format(StringTable.GetString(1523049760), msg, ex.ToString()));
        }
    }

    public void LogError(Exception ex)
    {
        if (GetSink().arrj())
        {
            GetSink().arrk(string.Format(StringTable.GetString(1523049981), ex.ToString()));
        }
    }

    public void LogWarning(string msg)
    {
        if (GetSink().arri())
        {
            GetSink().arrk(msg);
        }
    }
    #endregion
}
