/*
 * Exception type whose two constructors pass the message, and an optional inner exception,
 * straight to DecodeException5.
 */
using System;

[Marker]
internal sealed class StreamLengthException : DecodeException5
{
    public StreamLengthException(string message)
        : base(message)
    {
    }

    public StreamLengthException(string message, Exception innerException)
        : base(message, innerException)
    {
    }
}
