using System;
using System.IO;
using System.Runtime.Serialization;

/// <summary>
/// The protected serialization constructor lets this [Serializable] exception round-trip through
/// serialization.
/// </summary>
[Serializable]
internal sealed class DocumentIoException : IOException
{
    public DocumentIoException()
    {
    }

    public DocumentIoException(string d)
        : base(d)
    {
    }

    public DocumentIoException(string d, Exception e)
        : base(d, e)
    {
    }

    protected DocumentIoException(SerializationInfo d, StreamingContext e)
        : base(d, e)
    {
    }
}
