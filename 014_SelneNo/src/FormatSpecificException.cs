/*
 * An exception type under ColorProfileException with the four standard constructors, including the
 * serialization constructor the runtime uses to rebuild the exception from SerializationInfo.
 */
using System;

internal sealed class FormatSpecificException : ColorProfileException
{
    public FormatSpecificException()
    {
    }

    public FormatSpecificException(string message)
        : base(message)
    {
    }

    public FormatSpecificException(string message, Exception inner)
        : base(message, inner)
    {
    }

    public FormatSpecificException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        : base(info, context)
    {
    }
}
