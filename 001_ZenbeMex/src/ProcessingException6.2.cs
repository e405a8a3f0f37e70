using System;
using System.Runtime.Serialization;

/// <summary>
/// The serialization constructor must remain for the exception to deserialize across boundaries.
/// </summary>
[Serializable]
internal sealed class ProcessingException6 : CryptoException3
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ProcessingException6"/> class.
    /// </summary>
    public ProcessingException6()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ProcessingException6"/> class with 
    /// a specified error message.
    /// </summary>
    /// <param name="message">The message that describes the error.</param>
    public ProcessingException6(string message) : base(message)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ProcessingException6"/> class 
    /// with serialized data.
    /// </summary>
    /// <param name="info">The object that holds the serialized object data.</param>
    /// <param name="context">The contextual information about the source or destination.</param>
    protected ProcessingException6(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ProcessingException6"/> class with
    /// a specified error message and a reference to the inner exception that is the cause of
    /// this exception.
    /// </summary>
    /// <param name="message">The message that describes the error.</param>
    /// <param name="innerException">The exception that caused the current exception.</param>
    public ProcessingException6(string message, Exception innerException) : base(message, innerException)
    {
    }
}
