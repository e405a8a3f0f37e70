/*
 * Exception type with the four usual constructors, each forwarding its arguments to ExceptionBase,
 * including the serialization one.
 */
using System;
using System.Runtime.Serialization;

internal sealed class RenderException : ExceptionBase
{
    public RenderException()
    {
    }

    public RenderException(string message) : base(message)
    {
    }

    public RenderException(string message, Exception innerException) : base(message, innerException)
    {
    }

    public RenderException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
}
