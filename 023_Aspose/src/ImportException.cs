/*
 * Sealed exception derived from CodecException2; its four constructors pass message, inner
 * exception or serialization data straight to the base.
 */
using System;

internal sealed class ImportException : CodecException2
{
    public ImportException()
        : base()
    {
    }
    public ImportException(string message)
        : base(message)
    {
    }
    public ImportException(string message, System.Exception inner)
        : base(message, inner)
    {
    }
    public ImportException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        : base(info, context)
    {
    }
}
