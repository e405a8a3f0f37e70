using System;
using System.Runtime.Serialization;

/// <summary>
/// Exception for CSS processing errors. It has the usual constructor set, including one for
/// serialization.
/// </summary>
internal sealed class CssException : ProcessingException3
{
    /// <summary>
    /// Initializes a new instance of the <see cref="CssException"/> class.
    /// </summary>
    public CssException()
    {
    }

    /// <summary>
    /// Restores the exception from serialized data, through the base type.
    /// </summary>
    public CssException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CssException"/> class.
    /// </summary>
    /// <param name="message">Exception message.</param>
    public CssException(string message)
        : base(message)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CssException"/> class.
    /// </summary>
    /// <param name="message">Exception message.</param>
    /// <param name="inner">Inner exception.</param>
    public CssException(string message, Exception inner)
        : base(message, inner)
    {
    }
}
