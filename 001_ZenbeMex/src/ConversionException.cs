/*
 * Serializable exception derived from DocumentIOException2 that adds no state of its own. Each
 * constructor, including the protected serialization one, only forwards its arguments to the base.
 */
using System;
using System.Runtime.Serialization;

[Serializable]
internal sealed class ConversionException : DocumentIOException2
{
    public ConversionException()
    {
    }

    public ConversionException(string message)
        : base(message)
    {
    }

    public ConversionException(string message, Exception innerException)
        : base(message, innerException)
    {
    }

    protected ConversionException(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
