/*
 * A sealed RenderException2 subtype whose four constructors pass message, inner exception or
 * serialization data straight to the base.
 */
using System;
using System.Runtime.Serialization;

internal sealed class CodecException3 : RenderException2
{
    public CodecException3() { }

    public CodecException3(string message) : base(message) { }

    public CodecException3(string message, Exception innerException) : base(message, innerException) { }

    public CodecException3(SerializationInfo info, StreamingContext context) : base(info, context) { }
}
