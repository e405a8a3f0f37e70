/*
 * Base for processing contexts that keep a host document state and an error log. Subclasses supply
 * Reset2 and OnError. ReportError either throws the message at once or, when the current request
 * on the log allows it, records a SystemException with the event text appended. The error log must
 * be a FileExportJob at runtime for that cast to work.
 */
#region Usings

using System;

#endregion

internal abstract class ProcessingContextBase : IResettable
{
    #region Fields

    private IDocumentState host;
    private ItemsSource errorLog;

    #endregion

    #region Methods

    public abstract void Reset2();

    internal abstract void OnError(Exception exception);

    internal IDocumentState GetHost()
    {
        return host;
    }

    internal void SetHost(IDocumentState value)
    {
        host = value;
    }

    internal ItemsSource GetErrorLog()
    {
        return errorLog;
    }

    internal void SetErrorLog(ItemsSource value)
    {
        errorLog = value;
    }

    internal virtual void ReportError(string message, string eventString)
    {
        if (!((FileExportJob)(object)GetErrorLog()).GetCurrentRequest().__ne0e80df3808bc769f2b4ec75())
            throw new SystemException(message);

        SystemException fullSystemException = new SystemException(message + eventString);

        ((FileExportJob)(object)GetErrorLog()).GetCurrentRequest().__nbd2ed00d3d04c232c080e98a().Add(fullSystemException);
    }

    #endregion
}
