/*
 * Exception deriving from CodecException that offers the standard constructor set: none, message,
 * message with inner exception, and serialization data.
 */
using System;
using System.Runtime.Serialization;

internal sealed class ParseException : CodecException
{
    public ParseException()
    {
    }

    public ParseException(string message)
        : base(message)
    {
    }

    public ParseException(string message, Exception innerException)
        : base(message, innerException)
    {
    }

    public ParseException(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
