using System;
using System.Runtime.Serialization;

/// <summary>
/// Base of the InvalidDateException family; it adds nothing to Exception but the usual four constructors its
/// subclasses call.
/// </summary>
[Serializable]
internal class InvalidDateException : Exception
{
    public InvalidDateException()
    {
    }

    public InvalidDateException(string message)
        : base(message)
    {
    }

    public InvalidDateException(string message, Exception innerException)
        : base(message, innerException)
    {
    }

    protected InvalidDateException(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
