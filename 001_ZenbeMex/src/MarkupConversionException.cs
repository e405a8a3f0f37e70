/*
 * The exception for markup conversion failures. Its parameterless, message and serialization
 * constructors pass straight through to DocumentProcessingException.
 */
using System;

[Serializable]
internal sealed class MarkupConversionException : DocumentProcessingException
{
    public MarkupConversionException()
    {
    }
    public MarkupConversionException(string message) : base(message)
    {
    }
    protected MarkupConversionException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
    {
    }
}
