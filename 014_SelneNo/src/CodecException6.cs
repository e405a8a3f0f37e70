/*
 * Exception type that adds no members and passes its message, inner exception and serialization
 * data to ExceptionBase through four constructors.
 */
using System;
using System.Runtime.Serialization;

internal sealed class CodecException6 : ExceptionBase
{
    public CodecException6() { }

    public CodecException6(string message) : base(message) { }

    public CodecException6(string message, Exception innerException) : base(message, innerException) { }

    public CodecException6(SerializationInfo info, StreamingContext context) : base(info, context) { }
}
