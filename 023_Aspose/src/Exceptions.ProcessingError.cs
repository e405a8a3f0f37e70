/*
 * Error of the processing kind that also keeps the exception behind it; the constructor is
 * private, so Create builds each one, setting kind, message, entry and cause.
 */
using System;

internal sealed class ProcessingError : ErrorBase
{
    private Exception cause;

    private ProcessingError()
    {
    }

    internal static ProcessingError Create(string message, ArchiveEntry entry, Exception cause)
    {
        ProcessingError error = new ProcessingError();
        error.d(ErrorKind.Processing);
        error.d(message);
        error.d(entry);
        error.cause = cause;
        return error;
    }

    public Exception GetCause()
    {
        return cause;
    }

    public string GetMessage()
    {
        return jup().nfp();
    }
}
