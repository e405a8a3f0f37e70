/*
 * An IOException subtype with only the standard constructors, including the serialization one, so
 * it can carry a message, wrap an inner exception and be serialized.
 */
using System;

[Serializable]
internal sealed class DocumentWriteException : System.IO.IOException
{
    public DocumentWriteException()
    {
    }

    public DocumentWriteException(string message) : base(message)
    {
    }

    public DocumentWriteException(string message, Exception inner) : base(message, inner)
    {
    }

    protected DocumentWriteException(System.Runtime.Serialization.SerializationInfo info,
        System.Runtime.Serialization.StreamingContext context) : base(info, context)
    {
    }
}
