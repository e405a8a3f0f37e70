/*
 * Exception type with no members of its own; its four constructors forward nothing, a message, a
 * message with an inner exception, or serialization data to ProcessingException3.
 */
using System;
using System.Runtime.Serialization;

internal class ColorProfileException : ProcessingException3
{
    public ColorProfileException()
    {
    }

    public ColorProfileException(string message)
        : base(message)
    {
    }

    public ColorProfileException(string message, Exception innerException)
        : base(message, innerException)
    {
    }

    public ColorProfileException(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
