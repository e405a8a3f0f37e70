/*
 * An IOException subtype with the four usual exception constructors, including the serialization
 * one, each passing its arguments unchanged to the base.
 */
using System;
using System.IO;
using System.Runtime.Serialization;

[Serializable]
internal sealed class DocumentIoException : IOException
{
    public DocumentIoException()
    {
    }

    public DocumentIoException(string message)
        : base(message)
    {
    }

    public DocumentIoException(string message, Exception innerException)
        : base(message, innerException)
    {
    }

    protected DocumentIoException(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
