using System;
using System.Runtime.Serialization;

/// <summary>
/// Adds no state, so each constructor only forwards to LoaderException; because this type derives
/// from LoaderException, catching LoaderException also catches it.
/// </summary>
internal sealed class PsdLoadException : LoaderException
{
    /// <summary>
    /// Initializes a new instance of the <see cref="PsdLoadException"/> class.
    /// </summary>
    public PsdLoadException()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PsdLoadException"/> class.
    /// </summary>
    /// <param name="message">The message that describes the error.</param>
    public PsdLoadException(String message)
        : base(message)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PsdLoadException"/> class with serialized data.
    /// </summary>
    /// <param name="info">The SerializationInfo that holds the serialized object data about the exception being thrown.</param>
    /// <param name="context">The StreamingContext that contains contextual information about the source or destination.</param>
    protected PsdLoadException(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
