using System;
using System.Runtime.Serialization;

/// <summary>
/// The base of the exceptions derived from it; all constructors forward to Exception.
/// </summary>
[Serializable]
internal class DecodeException : Exception
{
    public DecodeException()
    {
    }

    public DecodeException(string message)
        : base(message)
    {
    }

    public DecodeException(string message, Exception innerException)
        : base(message, innerException)
    {
    }

    protected DecodeException(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
