/*
 * Exception type whose four constructors, the serialization one included, only pass their
 * arguments to ExceptionBase2.
 */
using System;
using System.Runtime.Serialization;

internal class RenderException2 : ExceptionBase2
{
    public RenderException2()
    {
    }

    public RenderException2(string message)
        : base(message)
    {
    }

    public RenderException2(string message, Exception innerException)
        : base(message, innerException)
    {
    }
    public RenderException2(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
