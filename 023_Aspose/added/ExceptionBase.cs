using System;
using System.Runtime.Serialization;

/// <summary>
/// Base of the ExceptionBase family; it adds nothing to Exception but the usual four constructors its
/// subclasses call.
/// </summary>
[Serializable]
internal class ExceptionBase : Exception
{
    public ExceptionBase()
    {
    }

    public ExceptionBase(string message)
        : base(message)
    {
    }

    public ExceptionBase(string message, Exception innerException)
        : base(message, innerException)
    {
    }

    protected ExceptionBase(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
