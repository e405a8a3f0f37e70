/*
 * Exception derived from ColorProfileException that adds no state. Its four constructors pass
 * their arguments to the matching base constructors, including the serialization one.
 */
using System;
using System.Runtime.Serialization;

internal class DecodeException2 : ColorProfileException
{
    public DecodeException2()
    {
    }

    public DecodeException2(string message) : base(message)
    {
    }

    public DecodeException2(string message, Exception innerException) : base(message, innerException)
    {
    }

    public DecodeException2(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
}
