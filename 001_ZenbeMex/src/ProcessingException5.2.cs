using System;

/// <summary>
/// Represents an exception raised during processing.
/// </summary>
[Serializable]
internal sealed class ProcessingException5 : ExceptionBase3
{
    /// <summary>
    /// Initializes a new instance of the ProcessingException5 class.
    /// </summary>
    public ProcessingException5() { }

    /// <summary>
    /// Initializes a new instance of the ProcessingException5 class with a specified error message.
    /// </summary>
    /// <param name="message">The message that describes the error.</param>
    public ProcessingException5(string message) : base(message) { }

    /// <summary>
    /// Initializes a new instance of the ProcessingException5 class with a specified error message
    /// and a reference to the inner exception that is the cause of this exception.
    /// </summary>
    /// <param name="message">The message that describes the error.</param>
    /// <param name="innerException">The exception that is the cause of the current exception.</param>
    public ProcessingException5(string message, Exception innerException) : base(message, innerException) { }

    /// <summary>
    /// Initializes a new instance of the ProcessingException5 class with serialized data.
    /// </summary>
    /// <param name="info">The <see cref="System.Runtime.Serialization.SerializationInfo" /> that holds the serialized object data about the exception being thrown.</param>
    /// <param name="context">The <see cref="System.Runtime.Serialization.StreamingContext" /> that contains contextual information about the source or destination.</param>
    private ProcessingException5(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
}
