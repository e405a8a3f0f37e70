/*
 * An IOException subtype offering the usual constructors, with or without a message and inner
 * exception, plus the serialization constructor that goes with the Serializable attribute.
 */
using System;
using System.IO;
using System.Runtime.Serialization;

[Serializable]
internal sealed class StoreException : IOException
{
    public StoreException()
    {
    }

    public StoreException(string message)
        : base(message)
    {
    }

    public StoreException(string message, Exception innerException)
        : base(message, innerException)
    {
    }

    protected StoreException(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
