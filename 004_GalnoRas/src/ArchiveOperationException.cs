/*
 * Packages an error as progress event data. Create marks the event kind as Error, stores the
 * message text as its name, attaches the parameter object and keeps the inner exception for
 * GetInnerException.
 */
using System;

[LabelAttribute2("For ZIP on Java we use a completely different implementation.")]
internal sealed class ArchiveOperationException : ProgressEventArgs
{
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private Exception innerException;

    internal static ArchiveOperationException Create(string messageText, CompressionMethod3 parameters, Exception innerException)
    {
        ArchiveOperationException result = new ArchiveOperationException();
        result.SetKind(ArchiveEntryKind.Error);
        result.SetName(messageText);
        result.SetMethod(parameters);
        result.innerException = innerException;
        return result;
    }

    public Exception GetInnerException()
    {
        return innerException;
    }

    /// <summary>
    /// The text comes from the attached parameter object, not from the message text passed to
    /// Create.
    /// </summary>
    public string GetMessage()
    {
        return GetMethod().arqf();
    }
}
