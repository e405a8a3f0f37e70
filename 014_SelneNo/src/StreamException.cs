/*
 * Sealed subclass of ParseFailedException with no added state. Each constructor forwards its
 * arguments to the matching base constructor.
 */
using System;
using System.Runtime.Serialization;

internal sealed class StreamException : ParseFailedException
{
    public StreamException()
    {
    }

    public StreamException(string message) : base(message)
    {
    }

    public StreamException(string message, Exception innerException) : base(message, innerException)
    {
    }

    public StreamException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
}
