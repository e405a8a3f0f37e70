using System;
using System.Runtime.Serialization;

/// <summary>
/// Sealed subtype of ParseException, so handlers that catch ParseException also catch this. The
/// constructors only pass their arguments to the base; the last one rebuilds an instance from
/// serialized data.
/// </summary>
internal sealed class ProcessingException : ParseException
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ProcessingException"/> class.
    /// </summary>
    public ProcessingException() : base()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ProcessingException"/> class.
    /// </summary>
    /// <param name="message">The message.</param>
    public ProcessingException(string message) : base(message)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ProcessingException"/> class.
    /// </summary>
    /// <param name="message">The message.</param>
    /// <param name="inner">The inner.</param>
    public ProcessingException(string message, Exception inner) : base(message, inner)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ProcessingException"/> class.
    /// </summary>
    /// <param name="serializationInfo">The serializationInfo.</param>
    /// <param name="streamingContext">The streamingContext.</param>
    public ProcessingException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
    {
    }
}
