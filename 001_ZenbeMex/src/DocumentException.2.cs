/*
 * Defines an exception with no members of its own; all four constructors, including the protected
 * serialization one, just pass their arguments to ArchiveWriteException.
 */
using System;
using System.Runtime.Serialization;

[Serializable()]
internal sealed class DocumentException : ArchiveWriteException
{
    public DocumentException() : base()
    {
    }

    public DocumentException(string message) : base(message)
    {
    }

    public DocumentException(string message, Exception inner) : base(message, inner)
    {
    }

    protected DocumentException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
}
