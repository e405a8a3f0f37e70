using System;
using System.Runtime.Serialization;

/// <summary>
/// Base of the DocumentStateException family; it adds nothing to Exception but the usual four constructors its
/// subclasses call.
/// </summary>
[Serializable]
internal class DocumentStateException : Exception
{
    public DocumentStateException()
    {
    }

    public DocumentStateException(string message)
        : base(message)
    {
    }

    public DocumentStateException(string message, Exception innerException)
        : base(message, innerException)
    {
    }

    protected DocumentStateException(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
