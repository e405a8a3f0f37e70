using System;
using System.Runtime.Serialization;

internal sealed class ParserException : ImageProcessingException
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ParserException" /> class.
    /// </summary>
    public ParserException() { }

    /// <summary>
    /// Initializes a new instance of the <see cref="ParserException" /> class with a specified error message.
    /// </summary>
    /// <param name="message">The error message.</param>
    public ParserException(string message) : base(message) { }

    /// <summary>
    /// Initializes a new instance of the <see cref="ParserException" /> class with a specified error message and a reference to the inner exception that is the cause of this exception.
    /// </summary>
    /// <param name="message">The error message.</param>
    /// <param name="innerException">The inner exception.</param>
    public ParserException(string message, Exception innerException) : base(message, innerException) { }

    /// <summary>
    /// Initializes a new instance of the <see cref="ParserException" /> class with serialized data.
    /// </summary>
    /// <param name="info">The serialization info.</param>
    /// <param name="context">The streaming context.</param>
    private ParserException(SerializationInfo info, StreamingContext context) : base(info, context) { }
}
