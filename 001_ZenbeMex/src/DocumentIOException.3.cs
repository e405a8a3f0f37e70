using System;
using System.IO;
using System.Runtime.Serialization;

/// <summary>
/// I/O exception raised while processing a document file or stream.
/// </summary>
[Serializable]
internal sealed class DocumentIOException : IOException
{
    /// <summary>
    /// Initializes a new instance of the <see cref="DocumentIOException"/> class
    /// with a default message.
    /// </summary>
    public DocumentIOException()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DocumentIOException"/> class
    /// with a specified error message.
    /// </summary>
    /// <param name="message">Specifies the error information for a <see cref="IOException"/>.</param>
    public DocumentIOException(string message)
        : base(message)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DocumentIOException"/> class
    /// with a specified error message and a reference to the inner exception that is the cause of this exception.
    /// </summary>
    /// <param name="message">A message indicating the reason for this exception.</param>
    /// <param name="innerException">The exception that caused this exception to be thrown.</param>
    public DocumentIOException(string message, Exception innerException)
        : base(message, innerException)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DocumentIOException"/> class with serialized data.
    /// </summary>
    /// <param name="info">Holds the serialized object data about the exception being thrown.</param>
    /// <param name="context">Contains contextual information about the source or destination.</param>
    protected DocumentIOException(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
