using System;
using System.Runtime.Serialization;

/// <summary>
/// Exception type with the standard constructor set. The protected serialization constructor lets
/// instances be restored from serialized data.
/// </summary>
internal class CryptoException : Exception
{
    /// <summary>
    /// Initializes a new instance of the <see cref="CryptoException"/> class.
    /// </summary>
    public CryptoException()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CryptoException"/> class with a specified error message.
    /// </summary>
    /// <param name="message">The message that describes the error.</param>
    public CryptoException(string message)
        : base(message)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CryptoException"/> class based on another exception object.
    /// </summary>
    public CryptoException(string message, Exception innerException)
        : base(message, innerException)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CryptoException"/> class.
    /// </summary>
    /// <param name="info">An object that contains serialized object data about the exception being thrown.</param>
    /// <param name="context">An object that contains contextual information about the source or destination.</param>
    protected CryptoException(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
