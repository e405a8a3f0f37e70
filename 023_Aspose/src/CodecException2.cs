#nullable enable
using System;

/// <summary>
/// Codec failure type whose constructors only forward to ExceptionBase and add no state.
/// </summary>
internal sealed class CodecException2 : ExceptionBase
{
    /// <summary>
    /// Initializes a new instance of the <see cref="CodecException2"/> class.
    /// </summary>
    public CodecException2()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CodecException2"/> class with a specified error message.
    /// </summary>
    /// <param name="message">The error message.</param>
    public CodecException2(string? message) : base(message)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CodecException2"/> class with a specified error message and a reference to the inner exception that is the cause of this exception.
    /// </summary>
    /// <param name="message">The error message.</param>
    /// <param name="inner">The inner exception.</param>
    public CodecException2(string? message, Exception? inner) : base(message, inner)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CodecException2"/> class with serialized data.
    /// </summary>
    /// <param name="info">The object that holds the serialized object data.</param>
    /// <param name="context">The contextual information about the source or destination.</param>
    public CodecException2(System.Runtime.Serialization.SerializationInfo? info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
    {
    }
}
