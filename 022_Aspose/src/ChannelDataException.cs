using System;

/// <summary>
/// Adds no behaviour of its own and only forwards the message and optional inner exception to
/// ExceptionBase2.
/// </summary>
internal sealed class ChannelDataException : ExceptionBase2
{
    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="message">Error message.</param>
    public ChannelDataException(string message) : base(message) { }

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="message">Error message.</param>
    /// <param name="exception">Original exception.</param>
    public ChannelDataException(string message, Exception exception) : base(message, exception) { }
}
