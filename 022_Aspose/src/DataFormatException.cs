/*
 * Exception type derived from CodecException2 whose four constructors each pass their arguments to
 * the matching base constructor, including the serialization one.
 */
using System;
using System.Runtime.Serialization;

internal sealed class DataFormatException : CodecException2 {
    public DataFormatException()
    {
    }

    public DataFormatException(string message) : base(message)
    {
    }

    public DataFormatException(string message, Exception innerException) : base(message, innerException)
    {
    }

    public DataFormatException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
}
