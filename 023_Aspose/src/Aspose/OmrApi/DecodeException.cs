/*
 * Sealed exception type built on InvalidDateException; its four constructors add nothing of their
 * own and forward the message, inner exception or serialization data to the base.
 */
using System;
using System.Runtime.Serialization;

// ReSharper disable once CheckNamespace
namespace Aspose.OmrApi;

internal sealed class DecodeException : InvalidDateException
{
    public DecodeException()
    {
    }

    public DecodeException(string d, Exception v)
        : base(d, v)
    {
    }

    public DecodeException(string d)
        : base(d)
    {
    }

    protected DecodeException(SerializationInfo d, StreamingContext v)
        : base(d, v)
    {
    }
}
