using GalnoRas.Comparison.Options;
using System;

/// <summary>
/// Error message with an optional inner exception
/// </summary>
internal sealed class WrappedFailure : IDisplayNamed
{
    private readonly string errorMessage;

    private readonly Exception innerException;

    /// <summary>
    /// Initializes a new instance of the <see cref="WrappedFailure" /> class.
    /// </summary>
    /// <param name="message">Component error message</param>
    /// <param name="innerException">Inner exception</param>
    internal WrappedFailure(string message, Exception innerException)
    {
        // The field is set only after this check, so Message is never a value that
        // IsWhiteSpaceOnly rejects.
        if (TextDirectionHelper.IsWhiteSpaceOnly(message))
        {
            throw new ArgumentException(string.Format("{0} cannot be NULL, empty or whitespaces", "Error message"), "message");
        }

        this.errorMessage = message;
        // The inner exception may be null, and ToString then returns the message alone.
        this.innerException = innerException;
    }

    /// <summary>
    /// Gets the error message.
    /// </summary>
    public string Message
    {
        get { return this.errorMessage; }
    }

    /// <summary>
    /// Gets the inner exception.
    /// </summary>
    public Exception GetWrappedException()
    {
        return this.innerException;
    }

    /// <summary>
    /// ToString() override
    /// </summary>
    public override string ToString()
    {
        if (GetWrappedException() != null)
        {
            // The format is "type (inner message) - message", for example "IOException (Disk full)
            // - Save failed".
            string ToString = string.Format("{0} ({1}) - {2}", GetWrappedException().GetType().Name, GetWrappedException().Message, this.Message);
            return ToString;
        }

        return this.Message;
    }
}
