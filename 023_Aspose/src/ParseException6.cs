using System;
using System.Runtime.Serialization;

/// <summary>
/// Provides the usual set of exception constructors on top of ExceptionBase.
/// </summary>
internal class ParseException6 : ExceptionBase
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ParseException6"/> class.
    /// </summary>
    public ParseException6()
    {
    }


    /// <summary>
    /// Initializes a new instance of the <see cref="ParseException6"/> class.
    /// </summary>
    /// <param name="message">The message that describes the error.</param>
    public ParseException6(string message)
        : base(message)
    { }


    /// <summary>
    /// Initializes a new instance of the <see cref="ParseException6"/> class.
    /// </summary>
    /// <param name="message">The error message that explains the reason for the exception.</param>
    /// <param name="inner">The exception that is the cause of the current exception.</param>
    public ParseException6(string message, Exception inner)
        : base(message, inner)
    { }


    /// <summary>
    /// Used by formatter-based deserialization. The stored state is passed to the base.
    /// </summary>
    public ParseException6(SerializationInfo info, StreamingContext context) : base(info, context)
    { }
}
