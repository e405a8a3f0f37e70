/*
 * Exception type with four constructors, each forwarding to ExceptionBase; the SerializationInfo
 * overload follows the runtime's serialization pattern.
 */
using System;
using System.Runtime.Serialization;

internal sealed class FormatLoadException : ExceptionBase
{
    public FormatLoadException()
    {
    }

    public FormatLoadException(string message) : base(message)
    {
    }

    public FormatLoadException(string message, Exception innerException) : base(message, innerException)
    {
    }

    public FormatLoadException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
}
