/*
 * Sealed AppException2 subclass whose parameterless, message and serialization constructors only
 * forward to the base class.
 */
using System.Runtime.Serialization;

internal sealed class ConversionException : AppException2
{
    public ConversionException() { }

    public ConversionException(string s) : base(s) { }

    protected ConversionException(SerializationInfo paramSerializationInfo, StreamingContext paramStreamingContext)
        : base(paramSerializationInfo, paramStreamingContext)
    {
    }
}
