/*
 * Exception type for conversion failures with no members of its own; each of its four
 * constructors, including the serialization one, just calls the matching
 * DocumentProcessingException constructor.
 */
using System;
using System.Runtime.Serialization;

[Serializable]
internal sealed class ConversionException2 : DocumentProcessingException
{
    public ConversionException2()
    {
    }

    public ConversionException2(string message) : base(message)
    {
    }

    public ConversionException2(string message, Exception inner) : base(message, inner)
    {
    }

    protected ConversionException2(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
}
