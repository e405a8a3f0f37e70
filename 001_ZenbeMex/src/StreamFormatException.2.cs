using System;
using System.Runtime.Serialization;

/// <summary>
/// An exception occurred during reading or writing data.
/// </summary>
[Serializable]
internal sealed class StreamFormatException : System.IO.IOException
{
    /// <summary>
    /// Creates a new instance of this class with default values.
    /// </summary>
    public StreamFormatException()
    {
    }

    /// <summary>
    /// Creates a new instance of this class with a specified error message.
    /// </summary>
    /// <param name="message">The message that describes the error.</param>
    public StreamFormatException(string message)
        : base(message)
    {
    }

    /// <summary>
    /// Creates a new instance of this class with a specified error message and a reference to the inner exception that is the cause of this exception.
    /// </summary>
    /// <param name="message">The error message that explains the reason for the exception.</param>
    /// <param name="inner">The exception that is the cause of this exception.</param>
    public StreamFormatException(string message, System.Exception inner)
        : base(message, inner)
    {
    }

    /// <summary>
    /// Initializes a new instance of this class with serialized data.
    /// </summary>
    /// <param name="info">The <see cref="System.Runtime.Serialization.SerializationInfo"/> that holds the serialized object data about the exception being thrown.</param>
    /// <param name="context">The <see cref="System.Runtime.Serialization.StreamingContext"/> that contains contextual information about the source or destination.</param>
    protected StreamFormatException(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
