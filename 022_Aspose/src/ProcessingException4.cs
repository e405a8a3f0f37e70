using System;

/// <summary>
/// The exception that is thrown when data could not be processed.
/// </summary>
internal sealed class ProcessingException4 : DecodeException
{
    /// <summary>
    ///  Initializes a new instance of the <see cref="ProcessingException4" /> class.
    /// </summary>
    public ProcessingException4()
    {
    }

    /// <summary>
    ///  Initializes a new instance of the <see cref="ProcessingException4" /> class.
    /// </summary>
    /// <param name="message">The message that describes the error.</param>
    public ProcessingException4(string message)
        : base(message)
    {
    }

    /// <summary>
    ///  Initializes a new instance of the <see cref="ProcessingException4" /> class.
    /// </summary>
    /// <param name="message">The message that describes the error.</param>
    /// <param name="innerException">The inner exception.</param>
    public ProcessingException4(string message, Exception innerException)
        : base(message, innerException)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ProcessingException4" /> class.
    /// </summary>
    /// <param name="info">The serialization information.</param>
    /// <param name="context">The streaming context.</param>
    public ProcessingException4(System.Runtime.Serialization.SerializationInfo info, 
        System.Runtime.Serialization.StreamingContext context)
        : base(info, context)
    {
    }
}
