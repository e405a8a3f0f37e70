using System;
using System.Runtime.Serialization;

/// <summary>
/// The exception that is thrown when validation fails.
/// </summary>
[Serializable]
internal sealed class ValidationException2 : AppException
{
    /// <summary>
    /// Initializes a new instance of the ValidationException2 class.
    /// </summary>
    public ValidationException2()
    {
    }

    /// <summary>
    /// Initializes a new instance of the ValidationException2 class.
    /// </summary>
    /// <param name="message">
    /// A message that describes the error.
    /// </param>
    public ValidationException2(string message)
        : base(message)
    {
    }

    /// <summary>
    /// Initializes a new instance of the ValidationException2 class.
    /// </summary>
    /// <param name="message">
    /// A message that describes the error.
    /// </param>
    /// <param name="inner">
    /// The inner exception.
    /// </param>
    public ValidationException2(string message, Exception inner)
        : base(message, inner)
    {
    }

    /// <summary>
    /// Initializes a new instance of the ValidationException2 class.
    /// </summary>
    /// <param name="info">The SerializationInfo that holds the serialized object data about the exception being thrown.</param>
    /// <param name="context">The StreamingContext that contains contextual information about the source or destination.</param>
    private ValidationException2(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
